using StateMachineCore;
using UnityEngine;
using UnityEngine.Internal.Types;
using Xunit;

namespace Game.Tests
{
	public class StatesTests
	{
		static int Explosions()
		{
			return Object.FindObjectsOfType(typeof(ParticleSystem)).Length - 1;
		}

		static FSMState<StateManager> NewPause()
		{
			return (FSMState<StateManager>)new PauseStateBinding().CreateInstance();
		}

		[Fact]
		public void G9_GameOverZoomsShakesExplodesFadesRedAndShowsTheModal()
		{
			StatesScene.Begin();
			StateManager.ChangeState(new GameOverState());
			Assert.Equal(StateManager.GAMEOVER, StateManager.CurrentState.Type());

			StatesScene.Run(1f);
			Assert.Equal(200 * ScreenInfo.WidthFactor, StatesScene.Main.orthographicSize, 2);
			Vector3 zoomed = StatesScene.Main.transform.position;
			Assert.Equal(-250, zoomed.y, 1);
			StatesScene.Run(0.2f);
			Assert.NotEqual(zoomed, StatesScene.Main.transform.position);

			// Four explosions 0.4 to 0.8 s apart, then a 2 s fade.
			StatesScene.Run(2.3f);
			Assert.Equal(4, Explosions());
			Assert.False(StatesScene.Pause.modal.activeSelf);
			StatesScene.Run(2.2f);
			Assert.Equal(4, Explosions());
			Assert.Equal(1, StatesScene.Fade.color.a, 3);
			Assert.Equal(0.30980393f, StatesScene.Fade.color.r, 3);
			Assert.True(StatesScene.Pause.modal.activeSelf);
			Assert.Equal("GameOver", PauseObjects.ModalName);
			Assert.Equal("YOU FAILED!\nAnd what now?", StatesScene.Pause.modalText.text);
			Assert.Equal("Again", StatesScene.Pause.modalYes.text);
			// Level mode writes no survival best and shows no record.
			Assert.Equal(0, PlayerInfo.SurvivalBest("survival"));

			StateManager.ChangeState(GameManager.GetInstance());
			StatesScene.Run(0.4f);
			Assert.Equal(0, StatesScene.Fade.color.a, 3);
			Assert.False(StatesScene.Pause.newRecord.renderer.enabled);
		}

		[Fact]
		public void SurvivalGameOverBlinksOnlyANewRecordAndKeepsTheBest()
		{
			StatesScene.Begin(2);
			for (int i = 0; i < 7; i++)
				GameManager.Killed(null);
			int kills = GameManager.KillCount;
			StateManager.ChangeState(new GameOverState());
			Assert.Equal(kills, PlayerInfo.SurvivalBest("survival"));
			// The blink starts with the fourth explosion, 1.6 to 3.4 s in, and repeats every 1.4 s.
			StatesScene.Run(3.4f);
			float brightest = 0;
			for (int i = 0; i < 30; i++)
			{
				EngineLoop.Step(0.05f);
				brightest = Mathf.Max(brightest, StatesScene.Pause.newRecord.alpha());
			}
			Assert.Equal(1, brightest, 3);
			StatesScene.Run(1f);
			Assert.Equal("NEW HIGH SCORE!\nYou scored " + kills + " points.", StatesScene.Pause.modalText.text);
			StateManager.ChangeState(GameManager.GetInstance());

			// The same score again is no record: no blink, and the plain score text.
			StateManager.ChangeState(new GameOverState());
			StatesScene.Run(5.5f);
			Assert.Equal(0, StatesScene.Pause.newRecord.alpha());
			Assert.Equal("You scored " + kills + " points.", StatesScene.Pause.modalText.text);
			Assert.Equal(kills, PlayerInfo.SurvivalBest("survival"));
		}

		[Fact]
		public void G10_PauseSlidesInLocksInputUntilArrivedAndEscapeResumes()
		{
			StatesScene.Begin();
			StateManager.ChangeState(NewPause());
			Assert.False(PauseButton.ShouldCheckClick);
			Assert.True(PauseState.inputLocked);
			Assert.Equal("Outpost, Phase 1", StatesScene.Pause.levelDay.text);

			// Escape is ignored until the last element has arrived, at 0.7 s.
			StatesScene.Run(0.5f);
			StatesScene.Key(KeyCode.Escape);
			Assert.Equal(StateManager.PAUSE, StateManager.CurrentState.Type());

			StatesScene.Run(0.5f);
			Assert.False(PauseState.inputLocked);
			Assert.Equal(0, StatesScene.Pause.resume.transform.position.x, 2);
			Assert.Equal(-ScreenInfo.Width / 3, StatesScene.Pause.levelDay.transform.position.x, 2);
			Assert.Equal(ScreenInfo.Width / 2.5f, StatesScene.Pause.soundButton.transform.position.x, 2);
			Assert.Equal(0.5f, StatesScene.Fade.color.a, 3);

			StatesScene.Key(KeyCode.Escape);
			Assert.Equal(StateManager.GAME, StateManager.CurrentState.Type());
			Assert.False(PauseState.pauseClosed);
			StatesScene.Run(1f);
			Assert.True(PauseState.pauseClosed);
			Assert.Equal(1000, StatesScene.Pause.resume.transform.position.x, 2);
			Assert.Equal(0, StatesScene.Fade.color.a, 3);

			// O resumes too.
			StateManager.ChangeState(NewPause());
			StatesScene.Run(1f);
			StatesScene.Key(KeyCode.O);
			Assert.Equal(StateManager.GAME, StateManager.CurrentState.Type());
		}

		[Fact]
		public void PauseButtonsOpenModalsToggleSoundAndMoveOn()
		{
			StatesScene.Begin();
			StateManager.ChangeState(NewPause());
			StatesScene.Run(1f);

			// A tap on the sound button turns the sound off and keeps input open.
			StatesScene.Tap(StatesScene.Pause.soundButton.transform.position);
			Assert.False(PlayerInfo.SoundEnabled);
			Assert.Equal("off", StatesScene.Pause.soundButton.GetCurAnim().name);
			Assert.False(PauseState.inputLocked);
			PauseState.ButtonClicked("SoundButton");
			Assert.True(PlayerInfo.SoundEnabled);
			Assert.Equal("on", StatesScene.Pause.soundButton.GetCurAnim().name);

			// A tap on nothing leaves input open.
			StatesScene.Tap(new Vector3(-200, 300, 0));
			Assert.False(PauseState.inputLocked);

			PauseState.ButtonClicked("RestartText");
			Assert.True(PauseState.inputLocked);
			Assert.Equal("RestartText", PauseObjects.ModalName);
			Assert.Equal("Do you really want to restart current phase?", StatesScene.Pause.modalText.text);
			Assert.Equal("YES", StatesScene.Pause.modalYes.text);
			// Input is locked under the modal: Escape does not resume.
			StatesScene.Key(KeyCode.Escape);
			Assert.Equal(StateManager.PAUSE, StateManager.CurrentState.Type());
			PauseState.ButtonClicked("ExitText");
			Assert.Equal("Do you really want to exit to the menu?", StatesScene.Pause.modalText.text);

			PauseState.ButtonClicked("NextDay");
			Assert.Equal(StateManager.GAME, StateManager.CurrentState.Type());
			Assert.Equal(1, PlayerInfo.CurrentLevelDay);

			StateManager.ChangeState(NewPause());
			PauseState.ButtonClicked("NextLevel");
			Assert.Equal(StateManager.GAME, StateManager.CurrentState.Type());
			Assert.Equal(1, PlayerInfo.CurrentLevel);
			Assert.Same(PlayerInfo.CurrentLevelObj, LevelInfo.currentLevel);
		}

		[Theory]
		[InlineData("targeting")]
		[InlineData("medal")]
		[InlineData("multitargeting")]
		[InlineData("grenade")]
		[InlineData("artillery")]
		public void G11_TutorialSwitchesCamerasIgnoresEarlyTapsAndReturnsToTheGame(string id)
		{
			StatesScene.Begin();
			ButtonToSwipe slider = StatesScene.Bunker.specialWeapons[0];
			slider.transform.localPosition = new Vector3(-120, -350, 0);
			StateManager.ChangeState(new TutorialState(id));
			Assert.Equal(new Vector3(-200, -350, 0), slider.transform.localPosition);
			Assert.False(StatesScene.Main.enabled);
			Assert.True(StatesScene.Tutorial.enabled);
			Assert.True(StatesScene.Overlay.noisePlane.renderer.enabled);
			Assert.Equal("Tap to continue", StatesScene.Overlay.continueText.text);
			Assert.NotEqual("", StatesScene.Overlay.tutorialText.GetComponent<TextMesh>().text);

			StatesScene.Run(1f);
			Assert.Equal(1, StatesScene.Overlay.vignette.color.a, 3);
			Assert.Equal(960 * 0.4375f, StatesScene.Overlay.tutorialText.position.y, 2);
			Assert.Equal(0.3137255f, StatesScene.Overlay.noisePlane.renderer.material.color.a, 3);
			Vector2 noise = StatesScene.Overlay.noisePlane.renderer.material.mainTextureOffset;
			StatesScene.Tap(Vector3.zero);
			Assert.NotEqual(noise, StatesScene.Overlay.noisePlane.renderer.material.mainTextureOffset);
			// Taps in the first 3 seconds are ignored, and the continue text shows at 4 seconds.
			Assert.Equal(StateManager.TUTORIAL, StateManager.CurrentState.Type());
			StatesScene.Run(2.7f);
			Assert.Equal(0, StatesScene.Overlay.continueText.alpha());
			StatesScene.Run(1f);
			Assert.True(StatesScene.Overlay.continueText.alpha() > 0);

			StatesScene.Tap(Vector3.zero);
			Assert.Equal(StateManager.GAME, StateManager.CurrentState.Type());
			Assert.True(StatesScene.Tutorial.enabled);
			StatesScene.Run(0.6f);
			Assert.True(StatesScene.Main.enabled);
			Assert.False(StatesScene.Tutorial.enabled);
			Assert.Equal(0, StatesScene.Overlay.vignette.color.a, 3);
			Assert.False(StatesScene.Overlay.tutorialText.renderer.enabled);
			Assert.True(PlayerInfo.IsTutorialDone(id));
			Assert.Equal(StateManager.GAME, StateManager.CurrentState.Type());
		}
	}
}
