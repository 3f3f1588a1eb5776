/*
 * Plays one session of saved player progress from the host inputs. It resets the engine loop,
 * sizes the screen and loads PlayerPrefs from the named file, wiping it when fresh=1. It then
 * builds the camera, screen metrics, score display and PlayerInfo, and prints the starting state.
 * Next it applies the score, level, purchases and sound, enters the GameManager and steps
 * one-second frames until the end wave comes or time runs out. A won day records stars and
 * advances the day or level, while a lost day counts a retry. The progress is saved and printed
 * again, so a later run with the same file starts from it.
 */
using System;
using System.Linq;
using UnityEngine;

// Player progress, levels and screen metrics: starts the player from its saved file (a second run
// reads back what the first saved), applies the inputs, plays the current day and prints the figures.
//   game [prefs=FILE] [fresh=1] [level=1] [lang=pl] [score=3000] [buy=anti_vehicle_gun] [stars=2] [sound=off] [seconds=45] [aspect=0.5625]
static class GameProgressHost
{
	public static void Run(string[] args)
	{
		EngineLoop.Reset();
		Screen.height = 960;
		// Width is 960 times the aspect, rounded: the default 2/3 gives 640, and 0.5625 gives 540.
		Screen.width = (int)Math.Round(960 * HostInputs.Number("aspect", 2.0 / 3));
		PlayerPrefs.FilePath = HostInputs.Get("prefs", null);
		// The file path is set before Reload so the reads below come from that file; DeleteAll
		// runs after the reload, so fresh=1 discards what was just loaded.
		PlayerPrefs.Reload();
		if (HostInputs.Get("fresh", "0") == "1") PlayerPrefs.DeleteAll();
		Console.WriteLine("progress: " + (PlayerPrefs.GetInt("wasAlreadyRun") == 1 ? "read back from " : "first run, starting loadout; saved to ") + PlayerPrefs.FilePath);
		TextManager.language = HostInputs.Get("lang", "en");
		// Cleared here; the level read after GameManager's Enter below is the one that call sets
		// up.
		LevelInfo.currentLevel = null;
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.orthographicSize = 480;
		new GameObject("ScreenInfo").AddComponent<ScreenInfo>();
		TextMesh scoreText = new GameObject("Score").AddComponent<TextMesh>();
		scoreText.gameObject.AddComponent<ScoreDisplay>();
		new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
		// Printed before any input is applied, so the two prints bracket the run.
		Print();

		PlayerInfo.Score += (int)HostInputs.Number("score", 0);
		if (HostInputs.Has("level"))
		{
			int level = (int)HostInputs.Number("level", 0);
			// The level is unlocked before it becomes current, and only when level= is given.
			PlayerInfo.UnlockLevel(level);
			PlayerInfo.CurrentLevel = level;
		}
		foreach (ShopItem item in HostInputs.List<ShopItem>("buy", "", "item", Item))
		{
			// Into the first slot of the item's kind that is free or holds it.
			string id = item.id;
			// The slots of the item's kind are the SlotEnum values whose name starts with the
			// item's slot name, e.g. MACHINE_GUN matches MACHINE_GUN_L, MACHINE_GUN_C and
			// MACHINE_GUN_R.
			SlotEnum[] kind = Enum.GetValues<SlotEnum>().Where(s => s.ToString().StartsWith(item.slot.ToString())).ToArray();
			// A slot that is empty or already holds this id is taken first; if every slot holds
			// another item, the first slot of the kind is used.
			SlotEnum slot = kind.FirstOrDefault(s => PlayerInfo.GetItem(s) == null || PlayerInfo.GetItem(s).id == id, kind[0]);
			int level = PlayerInfo.GetItemLevel(id, slot) + 1;
			// The new level must still index a price, so with four prices only levels 0 to 3 can
			// be bought; anything beyond is reported as not affordable.
			bool can = level < item.prices.Count && PlayerInfo.CanAffordItem(item, level);
			if (can)
			{
				PlayerInfo.UnlockSlot(slot);
				PlayerInfo.UnlockItem(id, slot);
				PlayerInfo.PurchaseItem(item, level, slot);
				PlayerInfo.EquipItem(id, slot);
			}
			Console.WriteLine("buy " + id + " level " + level + " in " + slot + ": " + (can ? "bought" : "not affordable") + ", score " + PlayerInfo.Score);
		}
		// Any value other than off turns sound on.
		if (HostInputs.Has("sound")) PlayerInfo.SoundEnabled = HostInputs.Get("sound", "") != "off";

		GameManager.GetInstance().Enter(null);
		Level lev = LevelInfo.currentLevel;
		Day day = lev.CurrentDay;
		Console.WriteLine("level " + PlayerInfo.CurrentLevel + " \"" + lev.Name() + "\" day " + day.number + "/" + lev.days.Count + (PlayerInfo.IsSurvival ? " survival" : "")
			+ "\n  briefing: " + lev.Briefing() + "\n  intel: " + day.Intel() + "\n  tip: " + day.Tip());
		Wave wave = null;
		int seconds = (int)HostInputs.Number("seconds", 45);
		// Runs at most seconds+1 steps (t from 0 to seconds) and stops as soon as the current wave
		// is the end wave.
		for (int t = 0; t <= seconds && !lev.CurrentWave.IsEndWave; t++)
		{
			// A wave is printed only when it differs from the one last seen.
			if (lev.CurrentWave != wave)
			{
				wave = lev.CurrentWave;
				Console.WriteLine("  t=" + t + "s wave: " + string.Join(", ", wave.units.Select(u => u.Key + " x" + u.Value)));
			}
			EngineLoop.Step(1f);
			GameManager.GetInstance().Execute(null);
		}
		Console.WriteLine("  progress " + day.Progress.ToString("0.00") + (lev.CurrentWave.IsEndWave ? ", day won" : ", day lost"));
		// Reaching the end wave within the time counts as a won day; stars default to 3.
		if (lev.CurrentWave.IsEndWave)
		{
			PlayerInfo.UpdateStars((int)HostInputs.Number("stars", 3));
			if (lev.HasNextDay) GameManager.EndOfDay(); else GameManager.EndOfLevel();
		}
		else
			PlayerInfo.UpdateRetries();
		PlayerInfo.UpdateRateApp();
		Console.WriteLine("rate-app prompt due: " + PlayerInfo.ShouldRateApp + "; retries here: " + PlayerInfo.GetRetries() + "; score display: " + scoreText.text);
		Camera ui = new GameObject("UI Camera").AddComponent<Camera>();
		ScreenInfo.FixUIToolkitCamera(ui);
		Console.WriteLine("screen: " + Screen.width + "x" + Screen.height + ", width " + ScreenInfo.Width + ", height " + ScreenInfo.Height + ", font factor " + ScreenInfo.FontFactor.ToString("0.###")
			+ ", width factor " + ScreenInfo.WidthFactor.ToString("0.###") + ", no stretch " + ScreenInfo.WidthFactorNoStretch.ToString("0.###")
			+ "; UI camera: size " + ui.orthographicSize + ", aspect " + ui.aspect.ToString("0.###") + ", at " + ui.transform.position);
		// Saved before the final print, so the file holds what is printed last.
		PlayerInfo.Save();
		Print();
	}

	// A shop item input: one that Items.xml holds.
	public static bool Item(string id, out ShopItem item)
	{
		// True when ItemInfo has the id; item is null otherwise.
		return (item = ItemInfo.GetById(id)) != null;
	}

	static void Print()
	{
		// The stored day is zero-based, so it is printed plus one.
		Console.WriteLine("  score " + PlayerInfo.Score + ", level " + PlayerInfo.CurrentLevel + " day " + (PlayerInfo.CurrentLevelDay + 1) + ", sound " + PlayerInfo.SoundEnabled
			+ ", missions bought " + PlayerInfo.MissionsPurchased + ", survival bought " + PlayerInfo.SurvivalPurchased);
		// Only unlocked levels are listed.
		for (int i = 0; i < LevelInfo.LevelCount; i++)
			if (PlayerInfo.IsLevelUnlocked(i))
				Console.WriteLine("  level " + i + ": day " + (PlayerInfo.LevelDay(i) + 1) + ", stars " + PlayerInfo.GetStarCountForLevel(i) + ", finished " + PlayerInfo.IsLevelFinished(i));
		// Only slots holding an item are printed.
		foreach (SlotEnum slot in Enum.GetValues<SlotEnum>().Where(s => PlayerInfo.GetItem(s) != null))
			Console.WriteLine("  " + slot + ": " + PlayerInfo.GetItem(slot).id + " level " + PlayerInfo.GetItemLevel(PlayerInfo.GetItem(slot).id, slot));
	}
}
