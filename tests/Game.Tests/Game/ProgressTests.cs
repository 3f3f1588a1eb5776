/*
 * These tests run PlayerInfo, LevelInfo, GameManager, ScoreDisplay and ScreenInfo inside the test
 * engine loop and check that progress survives simulated restarts through PlayerPrefs. Each test
 * calls ProgressScene.Fresh, then Player to create the PlayerInfo component before it uses
 * PlayerInfo's static members. After PlayerInfo.Save, another Player call resets the engine and
 * reloads prefs, so every later read comes from the saved file. Level state is read through
 * LevelInfo, and level days advance through NextLevelDay or GameManager.EndOfDay.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A clean engine, PlayerPrefs in a fresh temp file, English texts and no level being played.
	static class ProgressScene
	{
		public static void Fresh()
		{
			EngineLoop.Reset();
			TempPrefs.Start("progress-");
			TextManager.language = "en";
			// currentLevel is static, so it is cleared here to keep a level from carrying over
			// from the previous test.
			LevelInfo.currentLevel = null;
		}

		// Starts the player as the game does; a later call is a restart reading the saved file.
		public static PlayerInfo Player()
		{
			EngineLoop.Reset();
			// Reloading re-reads the saved file after the engine reset has dropped the old
			// objects, so only saved values survive.
			PlayerPrefs.Reload();
			return new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
		}
	}

	public class ProgressTests
	{
		[Fact]
		public void FirstRunResetsThenProgressIsSavedAndLoadedBack()
		{
			ProgressScene.Fresh();
			ProgressScene.Player();
			// A first run unlocks only level 0 and equips anti_infantry_gun at level 0 in
			// MACHINE_GUN_L.
			Assert.True(PlayerInfo.IsLevelUnlocked(0));
			Assert.False(PlayerInfo.IsLevelUnlocked(1));
			Assert.Equal("anti_infantry_gun", PlayerInfo.GetItem(SlotEnum.MACHINE_GUN_L).id);
			Assert.Equal(0, PlayerInfo.GetItemLevel("anti_infantry_gun", SlotEnum.MACHINE_GUN_L));
			Assert.True(PlayerInfo.IsSlotUnlocked(SlotEnum.MACHINE_GUN_L));

			PlayerInfo.UpdateStars(2);
			// The stars go to level 0 day 0; NextLevelDay then moves to day 1, so the retry is
			// counted for day 1.
			PlayerInfo.NextLevelDay();
			PlayerInfo.UpdateRetries();
			PlayerInfo.Score = 3000;
			ShopItem gun = ItemInfo.GetById("anti_infantry_gun");
			Assert.True(PlayerInfo.CanAffordItem(gun, 2));
			// The reload shows 2500, so buying level 1 took 500 of the 3000.
			PlayerInfo.PurchaseItem(gun, 1, SlotEnum.MACHINE_GUN_L);
			PlayerInfo.UnlockItem("anti_vehicle_gun", SlotEnum.MACHINE_GUN_C);
			PlayerInfo.UnlockLevel(1);
			PlayerInfo.SetTutorialDone("targeting", true);
			PlayerInfo.SetPopupDone("TANK_1", true);
			// The best time only rises: 120 is recorded and returns true, while 90 is rejected and
			// returns false.
			Assert.True(PlayerInfo.UpdateSurvivalBest(120, "survival"));
			Assert.False(PlayerInfo.UpdateSurvivalBest(90, "survival"));
			PlayerInfo.SoundEnabled = false;
			PlayerInfo.MissionsPurchased = true;
			PlayerInfo.Save();

			ProgressScene.Player();
			// Every value below is read from the file written by Save.
			Assert.Equal(2500, PlayerInfo.Score);
			Assert.Equal(1, PlayerInfo.CurrentLevelDay);
			Assert.Equal(2, PlayerInfo.GetStarCountForDay(0, 0));
			Assert.Equal(1, PlayerInfo.GetRetries(0, 1));
			Assert.Equal(1, PlayerInfo.GetItemLevel("anti_infantry_gun", SlotEnum.MACHINE_GUN_L));
			Assert.True(PlayerInfo.IsItemUnlocked("anti_vehicle_gun", SlotEnum.MACHINE_GUN_C));
			Assert.True(PlayerInfo.IsItemEquipped("anti_infantry_gun", SlotEnum.MACHINE_GUN_L));
			Assert.True(PlayerInfo.IsLevelUnlocked(1));
			Assert.True(PlayerInfo.IsTutorialDone("targeting"));
			Assert.True(PlayerInfo.IsPopupDone("TANK_1"));
			Assert.Equal(120, PlayerInfo.SurvivalBest("survival"));
			Assert.False(PlayerInfo.SoundEnabled);
			Assert.True(PlayerInfo.MissionsPurchased);
			// Store ownership stays unpaid.
			Assert.False(PlayerInfo.SurvivalPurchased);
		}

		[Fact]
		public void RateAppPromptArmsOnTheThirdCountAndStopsOnceRated()
		{
			ProgressScene.Fresh();
			ProgressScene.Player();
			// Two counts leave the prompt off, and the third arms it; once RateApp is called, four
			// more counts do not arm it again.
			PlayerInfo.UpdateRateApp();
			PlayerInfo.UpdateRateApp();
			Assert.False(PlayerInfo.ShouldRateApp);
			PlayerInfo.UpdateRateApp();
			Assert.True(PlayerInfo.ShouldRateApp);
			PlayerInfo.RateApp();
			Assert.False(PlayerInfo.ShouldRateApp);
			for(int i = 0; i < 4; i++) PlayerInfo.UpdateRateApp();
			Assert.False(PlayerInfo.ShouldRateApp);
		}

		[Fact]
		public void MalformedSavedEntriesAreSkipped()
		{
			ProgressScene.Fresh();
			PlayerPrefs.SetInt("wasAlreadyRun", 1);
			// Only well-formed entries load: "broken" and "x=1=2" are skipped, leaving one
			// purchase at level 2, while "b" drops and "c=0" still counts, giving two tutorial
			// entries.
			PlayerPrefs.SetString("purchasedItems", "anti_infantry_gun_MACHINE_GUN_L=2;broken;x=1=2");
			PlayerPrefs.SetString("tutorialDone", "a=1;b;c=0");
			PlayerPrefs.SetString("levelDays", "0=1;junk;1=0");
			PlayerPrefs.Save();
			PlayerInfo p = ProgressScene.Player();
			Assert.Single(p.purchasedItems);
			Assert.Equal(2, PlayerInfo.GetItemLevel("anti_infantry_gun", SlotEnum.MACHINE_GUN_L));
			Assert.Equal(2, p.tutorialDone.Count);
			Assert.Equal(1, PlayerInfo.LevelDay(0));
			Assert.Equal(0, PlayerInfo.LevelDay(1));
			// "junk" is skipped, and level 2 has no saved day, so LevelDay gives -1.
			Assert.Equal(-1, PlayerInfo.LevelDay(2));
		}

		[Fact]
		public void StarsAverageTheDaysReachedWithTruncation()
		{
			ProgressScene.Fresh();
			ProgressScene.Player();
			PlayerInfo.UnlockLevel(1);
			PlayerInfo.CurrentLevel = 1;
			PlayerInfo.UpdateStars(3);
			PlayerInfo.UpdateStars(1);
			PlayerInfo.NextLevelDay();
			PlayerInfo.UpdateStars(2);
			PlayerInfo.NextLevelDay();
			PlayerInfo.UpdateStars(2);
			// Day 0 keeps its best of 3; the later UpdateStars(1) does not lower it.
			Assert.Equal(3, PlayerInfo.GetStarCountForDay(1, 0));
			// Days 0 and 1: (3 + 2) / 2.
			Assert.Equal(2, PlayerInfo.GetStarCountForLevel(1));
			PlayerInfo.SetLevelFinished(1, true);
			// Marking the level finished leaves the average unchanged, and a level with no stars
			// gives 0.
			Assert.Equal(2, PlayerInfo.GetStarCountForLevel(1));
			Assert.Equal(0, PlayerInfo.GetStarCountForLevel(0));
		}

		[Fact]
		public void DaysStopAtTheLevelsLastDay()
		{
			ProgressScene.Fresh();
			ProgressScene.Player();
			PlayerInfo.NextLevelDay();
			PlayerInfo.NextLevelDay();
			// Level 0 has days 0 and 1, so the second NextLevelDay stays on day 1.
			Assert.Equal(1, PlayerInfo.CurrentLevelDay);

			Level survival = LevelInfo.Get(2);
			survival.Reset();
			// The survival level has one day, so NextDay returns false and the current day stays
			// days[0].
			Assert.False(survival.HasNextDay);
			Assert.False(survival.NextDay());
			Assert.Same(survival.days[0], survival.CurrentDay);
			Assert.Null(LevelInfo.Get(3));

			// A saved day past the level's last one starts the last day.
			Level outpost = LevelInfo.Get(0);
			// SetDay runs on a task with a 5-second limit so that if it loops the test fails
			// instead of hanging; day 5 clamps to days[1].
			Assert.True(System.Threading.Tasks.Task.Run(() => outpost.SetDay(5)).Wait(5000));
			Assert.Same(outpost.days[1], outpost.CurrentDay);
		}

		[Fact]
		public void SurvivalLevelsKeepNoRetriesAndAreNotStoredAsCurrent()
		{
			ProgressScene.Fresh();
			ProgressScene.Player();
			PlayerInfo.UnlockLevel(1);
			PlayerInfo.CurrentLevel = 1;
			// Selecting level 2 after 1 switches to survival, which starts on its first day and
			// keeps retries at 0.
			PlayerInfo.CurrentLevel = 2;
			Assert.True(PlayerInfo.IsSurvival);
			Assert.Same(LevelInfo.Get(2).days[0], PlayerInfo.CurrentLevelDayObj);
			PlayerInfo.UpdateRetries();
			Assert.Equal(0, PlayerInfo.GetRetries());
			Assert.Equal("survival_best", LevelInfo.GetLeaderBoardId("survival"));
			PlayerInfo.Save();
			// Save stores 1, the last non-survival level, and RestoreCurrentLevel returns to it.
			Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
			PlayerInfo.RestoreCurrentLevel();
			Assert.Equal(1, PlayerInfo.CurrentLevel);
			Assert.False(PlayerInfo.IsSurvival);
		}

		[Fact]
		public void ScoreIsCappedOnTheDisplayAndOnLoad()
		{
			ProgressScene.Fresh();
			ProgressScene.Player();
			TextMesh shown = new GameObject("Score").AddComponent<TextMesh>();
			shown.gameObject.AddComponent<ScoreDisplay>();
			PlayerInfo.Score = 12345678;
			// The setter caps at 9999999 and the ScoreDisplay shows the capped value.
			Assert.Equal(9999999, PlayerInfo.Score);
			Assert.Equal("9999999", shown.text);

			PlayerPrefs.SetInt("score", 20000000);
			PlayerPrefs.Save();
			ProgressScene.Player();
			// A stored 20000000 is capped the same way on load.
			Assert.Equal(9999999, PlayerInfo.Score);
		}

		[Fact]
		public void WavesSwitchAsTheDayRunsAndTextsFollowTheLanguage()
		{
			ProgressScene.Fresh();
			ProgressScene.Player();
			GameManager.GetInstance().Enter(null);
			Level level = LevelInfo.currentLevel;
			Assert.Same(LevelInfo.Get(0), level);
			// Entering the game starts level 0 on a wave with 4 SOLDIER_1.
			Assert.Equal(4, level.CurrentWave.units[UnitNameEnum.SOLDIER_1]);
			for(int i = 0; i < 16; i++)
			{
				EngineLoop.Step(1f);
				GameManager.GetInstance().Execute(null);
			}
			Assert.Equal(2, level.CurrentWave.units[UnitNameEnum.SOLDIER_2]);
			// Sixteen 1-second steps give progress 16/40, and by then the wave holding 2 SOLDIER_2
			// is current.
			Assert.Equal(16f / 40f, level.CurrentDay.Progress, 3);
			for(int i = 0; i < 30; i++)
			{
				EngineLoop.Step(1f);
				GameManager.GetInstance().Execute(null);
			}
			// After 46 seconds in total, the end wave is current.
			Assert.True(level.CurrentWave.IsEndWave);

			GameManager.EndOfDay();
			Assert.Equal(1, PlayerInfo.CurrentLevelDay);
			// EndOfDay moves the stored day index to 1, and that day's number is 2.
			Assert.Equal(2, level.CurrentDay.number);
			Assert.Equal(5, level.CurrentWave.units[UnitNameEnum.SOLDIER_2]);

			Assert.Equal("Outpost", level.Name());
			TextManager.language = "pl";
			// Level names, intel, tips and briefing follow TextManager.language on each call, with
			// no reload.
			Assert.Equal("Posterunek", level.Name());
			Assert.Equal("Grenadierzy są w drodze.", level.CurrentDay.Intel());
			Assert.StartsWith("Grenadierzy rzucają", level.CurrentDay.Tip());
			Assert.StartsWith("Utrzymaj", level.Briefing());
			Assert.Equal("TAK", TextManager.Get("YES"));
		}

		[Fact]
		public void ScreenMetricsComeFromTheMainCamera()
		{
			ProgressScene.Fresh();
			// With no main camera, both width factors stay 1.
			Assert.Equal(1f, ScreenInfo.WidthFactor);
			Assert.Equal(1f, ScreenInfo.WidthFactorNoStretch);
			Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
			cam.tag = "MainCamera";
			cam.orthographicSize = 400f;
			cam.aspect = 0.6f;
			new GameObject("ScreenInfo").AddComponent<ScreenInfo>();
			// Width 480 is aspect 0.6 times twice the orthographic size of 400, and the font
			// factor averages the width factor with 800/960.
			Assert.Equal(480f, ScreenInfo.Width, 3);
			Assert.Equal(960f, ScreenInfo.Height);
			Assert.Equal(0.75f, ScreenInfo.WidthFactor, 3);
			Assert.Equal(0.75f, ScreenInfo.WidthFactorNoStretch, 3);
			Assert.Equal((0.75f + 800f / 960f) / 2f, ScreenInfo.FontFactor, 3);

			Camera ui = new GameObject("UI").AddComponent<Camera>();
			ui.transform.position = new Vector3(0, 0, -5);
			ScreenInfo.FixUIToolkitCamera(ui);
			// The UI camera gets orthographic size 480 and aspect 0.5 = 480/960, and it moves to x
			// 240 and y -480, half the width and minus half the height.
			Assert.Equal(480f, ui.orthographicSize);
			Assert.Equal(0.5f, ui.aspect, 3);
			Assert.Equal(240f, ui.transform.position.x, 3);
			Assert.Equal(-480f, ui.transform.position.y, 3);
		}
	}
}
