/*
 * Drives the game's state machine through a host scene and simulated frames, and checks what each
 * state shows and how it hands control on. Each test builds a scene with GameStatesHost.Scene,
 * switches state with StateManager.ChangeState, advances time with GameStatesHost.Frames or
 * EngineLoop.Step, and then reads the camera, fade, pause-screen and tutorial-overlay objects the
 * host exposes. The timings in the assertions add up along each test: an assertion after a given
 * total of seconds checks what the state has done by then. Moving or resizing a Frames call
 * therefore changes what every later assertion sees.
 */
using StateMachineCore;
using UnityEngine;
using UnityEngine.Internal.Types;
using Xunit;

namespace Game.Tests
{
	public class StatesTests
	{
		/// <summary>
		/// Subtracting one makes the count zero while a single particle system exists. After four
		/// explosions the search finds five, and this returns four.
		/// </summary>
		static int Explosions()
		{
			return Object.FindObjectsOfType(typeof(ParticleSystem)).Length - 1;
		}

		/// <summary>
		/// The CreateInstance result is cast to FSMState&lt;StateManager&gt;, the type ChangeState
		/// is given here.
		/// </summary>
		static FSMState<StateManager> NewPause()
		{
			return (FSMState<StateManager>)new PauseStateBinding().CreateInstance();
		}

		[Fact]
		public void GameOverZoomsShakesExplodesFadesRedAndShowsTheModal()
		{
			GameStatesHost.Scene(0, "en");
			StateManager.ChangeState(new GameOverState());
			Assert.Equal(StateManager.GAMEOVER, StateManager.CurrentState.Type());

			// One second in, the zoom has finished. The orthographic size is 200 scaled by the
			// width factor, and the camera sits at y -250.
			GameStatesHost.Frames(1f);
			Assert.Equal(200 * ScreenInfo.WidthFactor, GameStatesHost.Main.orthographicSize, 2);
			Vector3 zoomed = GameStatesHost.Main.transform.position;
			Assert.Equal(-250, zoomed.y, 1);
			// Another 0.2 s must move the camera off the zoomed position, which is the shake.
			GameStatesHost.Frames(0.2f);
			Assert.NotEqual(zoomed, GameStatesHost.Main.transform.position);

			// Four explosions 0.4 to 0.8 s apart, then a 2 s fade.
			GameStatesHost.Frames(2.3f);
			// At 3.5 s in total all four explosions have gone off, but the modal is still hidden
			// because the fade has not yet ended.
			Assert.Equal(4, Explosions());
			Assert.False(GameStatesHost.Pause.modal.activeSelf);
			// By 5.7 s the fade is complete at full alpha, no further explosion has come, and the
			// modal shows the failure text with an Again button.
			GameStatesHost.Frames(2.2f);
			Assert.Equal(4, Explosions());
			Assert.Equal(1, GameStatesHost.Fade.color.a, 3);
			Assert.Equal(0.30980393f, GameStatesHost.Fade.color.r, 3);
			Assert.True(GameStatesHost.Pause.modal.activeSelf);
			Assert.Equal("YOU FAILED!\nAnd what now?", GameStatesHost.Pause.modalText.text);
			Assert.Equal("Again", GameStatesHost.Pause.modalYes.text);
			// Level mode writes no survival best and shows no record.
			Assert.Equal(0, PlayerInfo.SurvivalBest("survival"));

			// Going back to the game instance clears the fade within 0.4 s, and the record marker
			// stays off.
			StateManager.ChangeState(GameManager.GetInstance());
			GameStatesHost.Frames(0.4f);
			Assert.Equal(0, GameStatesHost.Fade.color.a, 3);
			Assert.False(GameStatesHost.Pause.newRecord.renderer.enabled);
		}

		[Fact]
		public void SurvivalGameOverBlinksOnlyANewRecordAndKeepsTheBest()
		{
			GameStatesHost.Scene(2, "en");
			// Seven kills give the game-over state a score to store. The best is already written
			// when ChangeState returns, before any frame runs.
			for (int i = 0; i < 7; i++)
				GameManager.Killed(null);
			int kills = GameManager.KillCount;
			StateManager.ChangeState(new GameOverState());
			Assert.Equal(kills, PlayerInfo.SurvivalBest("survival"));
			// The blink starts with the fourth explosion, 1.6 to 3.4 s in, and repeats every 1.4 s.
			GameStatesHost.Frames(3.4f);
			// Sampling every 0.05 s for 1.5 s after the 3.4 s mark spans more than one 1.4 s blink
			// period, so the brightest sample must reach full alpha.
			float brightest = 0;
			for (int i = 0; i < 30; i++)
			{
				EngineLoop.Step(0.05f);
				brightest = Mathf.Max(brightest, GameStatesHost.Pause.newRecord.alpha());
			}
			Assert.Equal(1, brightest, 3);
			GameStatesHost.Frames(1f);
			Assert.Equal("NEW HIGH SCORE!\nYou scored " + kills + " points.", GameStatesHost.Pause.modalText.text);
			StateManager.ChangeState(GameManager.GetInstance());

			// The same score again is no record: no blink, and the plain score text.
			StateManager.ChangeState(new GameOverState());
			// 5.5 s covers the explosions, the fade and several blink periods, so an alpha of zero
			// here means the blink never started.
			GameStatesHost.Frames(5.5f);
			Assert.Equal(0, GameStatesHost.Pause.newRecord.alpha());
			Assert.Equal("You scored " + kills + " points.", GameStatesHost.Pause.modalText.text);
			Assert.Equal(kills, PlayerInfo.SurvivalBest("survival"));
		}

		[Fact]
		public void PauseSlidesInLocksInputUntilArrivedAndEscapeResumes()
		{
			GameStatesHost.Scene(0, "en");
			// Entering pause blocks the pause button's click check and locks input before any
			// frame runs.
			StateManager.ChangeState(NewPause());
			Assert.False(PauseButton.ShouldCheckClick);
			Assert.True(PauseState.inputLocked);
			Assert.Equal("Outpost, Phase 1", GameStatesHost.Pause.levelDay.text);

			// Escape is ignored until the last element has arrived, at 0.7 s.
			GameStatesHost.Frames(0.5f);
			// This Escape falls inside the locked window, so the state must still be PAUSE.
			GameStatesHost.Key(KeyCode.Escape);
			Assert.Equal(StateManager.PAUSE, StateManager.CurrentState.Type());

			// At 1 s every element has arrived: resume at x 0, the level label a third of the
			// width to the left, the sound button at width / 2.5, and the fade at half alpha.
			GameStatesHost.Frames(0.5f);
			Assert.False(PauseState.inputLocked);
			Assert.Equal(0, GameStatesHost.Pause.resume.transform.position.x, 2);
			Assert.Equal(-ScreenInfo.Width / 3, GameStatesHost.Pause.levelDay.transform.position.x, 2);
			Assert.Equal(ScreenInfo.Width / 2.5f, GameStatesHost.Pause.soundButton.transform.position.x, 2);
			Assert.Equal(0.5f, GameStatesHost.Fade.color.a, 3);

			// Escape switches to GAME at once, while pauseClosed stays false until the slide-out
			// frames have run. After that, resume is parked at x 1000 and the fade is gone.
			GameStatesHost.Key(KeyCode.Escape);
			Assert.Equal(StateManager.GAME, StateManager.CurrentState.Type());
			Assert.False(PauseState.pauseClosed);
			GameStatesHost.Frames(1f);
			Assert.True(PauseState.pauseClosed);
			Assert.Equal(1000, GameStatesHost.Pause.resume.transform.position.x, 2);
			Assert.Equal(0, GameStatesHost.Fade.color.a, 3);

			// O resumes too.
			StateManager.ChangeState(NewPause());
			// A full second lets the slide-in finish, so the lock does not swallow the O key.
			GameStatesHost.Frames(1f);
			GameStatesHost.Key(KeyCode.O);
			Assert.Equal(StateManager.GAME, StateManager.CurrentState.Type());
		}

		[Fact]
		public void PauseButtonsOpenModalsToggleSoundAndMoveOn()
		{
			GameStatesHost.Scene(0, "en");
			StateManager.ChangeState(NewPause());
			// Waiting one second unlocks input before any tap.
			GameStatesHost.Frames(1f);

			// A tap on the sound button turns the sound off and keeps input open.
			GameStatesHost.Tap(GameStatesHost.Pause.soundButton.transform.position);
			Assert.False(PlayerInfo.SoundEnabled);
			Assert.Equal("off", GameStatesHost.Pause.soundButton.GetCurAnim().name);
			Assert.False(PauseState.inputLocked);
			// From here on ButtonClicked is called directly with the button's name. SoundButton
			// turns the sound back on and sets the on animation.
			PauseState.ButtonClicked("SoundButton");
			Assert.True(PlayerInfo.SoundEnabled);
			Assert.Equal("on", GameStatesHost.Pause.soundButton.GetCurAnim().name);

			// A tap on nothing leaves input open.
			GameStatesHost.Tap(new Vector3(-200, 300, 0));
			Assert.False(PauseState.inputLocked);

			// Restart and exit both open a confirmation modal and lock input. ExitText pressed
			// while the restart modal is open replaces its text.
			PauseState.ButtonClicked("RestartText");
			Assert.True(PauseState.inputLocked);
			Assert.Equal("Do you really want to restart current phase?", GameStatesHost.Pause.modalText.text);
			Assert.Equal("YES", GameStatesHost.Pause.modalYes.text);
			// Input is locked under the modal: Escape does not resume.
			GameStatesHost.Key(KeyCode.Escape);
			Assert.Equal(StateManager.PAUSE, StateManager.CurrentState.Type());
			PauseState.ButtonClicked("ExitText");
			Assert.Equal("Do you really want to exit to the menu?", GameStatesHost.Pause.modalText.text);

			// NextDay and NextLevel leave pause for the game and move the day or level index to 1.
			// NextLevel also makes LevelInfo.currentLevel the player's current level object.
			PauseState.ButtonClicked("NextDay");
			Assert.Equal(StateManager.GAME, StateManager.CurrentState.Type());
			Assert.Equal(1, PlayerInfo.CurrentLevelDay);

			// A new pause state is entered because NextDay left the game state running.
			StateManager.ChangeState(NewPause());
			PauseState.ButtonClicked("NextLevel");
			Assert.Equal(StateManager.GAME, StateManager.CurrentState.Type());
			Assert.Equal(1, PlayerInfo.CurrentLevel);
			Assert.Same(PlayerInfo.CurrentLevelObj, LevelInfo.currentLevel);
		}

		[Fact]
		public void TutorialSwitchesCamerasIgnoresEarlyTapsAndReturnsToTheGame()
		{
			GameStatesHost.Scene(0, "en");
			// The slider is moved off to x -120 so the test can see the tutorial state move it to
			// x -200.
			ButtonToSwipe slider = GameStatesHost.Bunker.specialWeapons[0];
			slider.transform.localPosition = new Vector3(-120, -350, 0);
			StateManager.ChangeState(new TutorialState("targeting"));
			Assert.Equal(new Vector3(-200, -350, 0), slider.transform.localPosition);
			// The camera swap and the overlay texts happen on entering the state, before any
			// frame.
			Assert.False(GameStatesHost.Main.enabled);
			Assert.True(GameStatesHost.Tutorial.enabled);
			Assert.True(GameStatesHost.Overlay.noisePlane.renderer.enabled);
			Assert.Equal("Tap to continue", GameStatesHost.Overlay.continueText.text);
			Assert.Equal("Tap an enemy to shoot at it.", GameStatesHost.Overlay.tutorialText.GetComponent<TextMesh>().text);

			// After one second the vignette is opaque and the text has slid up to 960 × 0.4375 =
			// 420.
			GameStatesHost.Frames(1f);
			Assert.Equal(1, GameStatesHost.Overlay.vignette.color.a, 3);
			Assert.Equal(960 * 0.4375f, GameStatesHost.Overlay.tutorialText.position.y, 2);
			Assert.Equal(0.3137255f, GameStatesHost.Overlay.noisePlane.renderer.material.color.a, 3);
			Vector2 noise = GameStatesHost.Overlay.noisePlane.renderer.material.mainTextureOffset;
			// This early tap must not end the tutorial, which is checked just below, while the
			// noise offset has moved on.
			GameStatesHost.Tap(Vector3.zero);
			Assert.NotEqual(noise, GameStatesHost.Overlay.noisePlane.renderer.material.mainTextureOffset);
			// Taps in the first 3 seconds are ignored, and the continue text shows at 4 seconds.
			Assert.Equal(StateManager.TUTORIAL, StateManager.CurrentState.Type());
			// At 3.7 s the continue text is still invisible; at 4.7 s it has begun to show.
			GameStatesHost.Frames(2.7f);
			Assert.Equal(0, GameStatesHost.Overlay.continueText.alpha());
			GameStatesHost.Frames(1f);
			Assert.True(GameStatesHost.Overlay.continueText.alpha() > 0);

			// The state turns to GAME on the tap, but the cameras switch back only during the 0.6
			// s that follows. Until then the tutorial camera stays on, and the tutorial is then
			// recorded as done by its name.
			GameStatesHost.Tap(Vector3.zero);
			Assert.Equal(StateManager.GAME, StateManager.CurrentState.Type());
			Assert.True(GameStatesHost.Tutorial.enabled);
			GameStatesHost.Frames(0.6f);
			Assert.True(GameStatesHost.Main.enabled);
			Assert.False(GameStatesHost.Tutorial.enabled);
			Assert.Equal(0, GameStatesHost.Overlay.vignette.color.a, 3);
			Assert.False(GameStatesHost.Overlay.tutorialText.renderer.enabled);
			Assert.True(PlayerInfo.IsTutorialDone("targeting"));
			Assert.Equal(StateManager.GAME, StateManager.CurrentState.Type());
		}
	}
}
