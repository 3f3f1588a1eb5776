/*
 * Builds the battle scene and drives its state machine with scripted input, printing what each
 * state shows. The pause state gets Escape, a sound tap, the restart modal and resume. Game over
 * follows the given number of kills, then each named tutorial is tapped through. Last come three
 * tweens on a sprite, the main camera and an audio source. Input works by setting key state or the
 * mouse position and stepping 0.05 s frames, so each print reads the state after those frames. The
 * static fields keep the objects Scene creates, so Run and the input helpers can reach their
 * texts, positions and cameras.
 */
using System;
using System.Linq;
using StateMachineCore;
using UnityEngine;
using UnityEngine.Internal.Types;

// Game states and tweens in the battle scene: pause menu (Escape, sound tap, restart), game over
// after the given kills, each tutorial (taps at 1 s and 4 s), then sprite, camera and volume tweens.
//   game [level=2] [lang=pl] [kills=12] [tutorials=targeting,grenade] [seed=1]
public static class GameStatesHost
{
	public static Camera Main, Tutorial;
	public static PackedSprite Fade;
	public static PauseObjects Pause;
	public static TutorialObjects Overlay;
	public static Bunker Bunker;

	/// <summary>
	/// The current state's Type() value, printed after inputs to show which state the machine is
	/// in.
	/// </summary>
	static int State { get { return StateManager.CurrentState.Type(); } }

	public static void Run(string[] args)
	{
		// A fixed seed keeps random effects, and so the printed output, the same from run to run.
		UnityEngine.Random.seed = (int)HostInputs.Number("seed", 1);
		Scene((int)HostInputs.Number("level", 0), HostInputs.Get("lang", "en"));

		StateManager.ChangeState((FSMState<StateManager>)new PauseStateBinding().CreateInstance());
		// Escape arrives while the menu is still sliding in; the printed state shows whether it
		// was taken.
		Key(KeyCode.Escape);
		Console.WriteLine("pause: \"" + Pause.levelDay.text + "\", Escape while sliding in -> state " + State);
		// One second lets the menu arrive before its position and the input lock are read.
		Frames(1f);
		Console.Write("pause: arrived, resume x " + Pause.resume.transform.position.x + ", locked " + PauseState.inputLocked);
		// Tap goes through the main camera, so the sound button is hit at its world position.
		Tap(Pause.soundButton.transform.position);
		Console.WriteLine("; sound tapped -> sound " + PlayerInfo.SoundEnabled + ", locked " + PauseState.inputLocked);
		// Buttons are clicked by the name of their text object; restart opens the modal, and
		// Escape is then sent while it is shown.
		PauseState.ButtonClicked("RestartText");
		Key(KeyCode.Escape);
		Console.WriteLine("pause: restart -> \"" + Pause.modalText.text + "\" [" + Pause.modalYes.text + "/" + Pause.modalNo.text + "], Escape -> state " + State);
		PauseState.ButtonClicked("ResumeText");
		Frames(1f);
		Console.WriteLine("pause: resume -> state " + State + ", closed " + PauseState.pauseClosed + ", resume x " + Pause.resume.transform.position.x);

		// GameManager.Killed is called once per kill; zero or a negative count calls it not at
		// all.
		for (int i = (int)HostInputs.Number("kills", 12); i > 0; i--)
			GameManager.Killed(null);
		float start = Time.time;
		// The wait below ends when the modal text differs from this one, or after 10 seconds of
		// 0.05 s frames.
		string asked = Pause.modalText.text;
		StateManager.ChangeState(new GameOverState());
		Frames(1f);
		Console.WriteLine("game over: camera size " + Main.orthographicSize + " at " + Main.transform.position);
		while (Pause.modalText.text == asked && Time.time - start < 10)
			Frames(0.05f);
		// One particle system is subtracted for the bunker's explosion prefab that Scene creates.
		Console.WriteLine("game over: explosions " + (UnityEngine.Object.FindObjectsOfType(typeof(ParticleSystem)).Length - 1) + ", fade " + GameObject.Find("Fade").GetComponent<PackedSprite>().color + " after " + (Time.time - start).ToString("0.00") + " s, \"" + Pause.modalText.text.Replace("\n", " ") + "\", survival best " + PlayerInfo.SurvivalBest("survival"));
		// The machine goes back to the GameManager state before the tutorials.
		StateManager.ChangeState(GameManager.GetInstance());

		foreach (string id in HostInputs.Get("tutorials", "targeting,medal,multitargeting,grenade,artillery").Split(','))
		{
			// Each tutorial is tapped at 1 s, shown for 3 s more, tapped again and given 0.6 s to
			// close.
			StateManager.ChangeState(new TutorialState(id));
			Console.Write("tutorial " + id + ": \"" + Overlay.tutorialText.GetComponent<TextMesh>().text + "\", tutorial camera " + Tutorial.enabled);
			Frames(1f);
			Tap(Vector3.zero);
			Console.Write(", tap at 1 s -> state " + State);
			Frames(3f);
			Console.Write(", \"" + Overlay.continueText.text + "\" alpha " + Overlay.continueText.alpha().ToString("0.00"));
			Tap(Vector3.zero);
			Frames(0.6f);
			Console.WriteLine(", tap -> state " + State + ", main camera " + Main.enabled + ", done " + PlayerInfo.IsTutorialDone(id));
		}

		PackedSprite sprite = new GameObject("Sprite").AddComponent<PackedSprite>();
		AudioSource music = sprite.gameObject.AddComponent<AudioSource>();
		// The true flags make the position and camera size changes relative, so the camera size
		// goes down by 100 from where it stands.
		Go.to(sprite, 1f, new TweenConfig().spriteAlpha(0.2f).spriteSize(new Vector2(30, 40)).spritePosition(new Vector2(100, 50), true));
		Go.to(Main.transform, 1f, new TweenConfig().orthographicSize(-100, true));
		// From tweens start at the given value, so the volume rises from 0.
		Go.from(music, 1f, new TweenConfig().volume(0));
		// Two samples, at 0.5 s and 1 s.
		for (int i = 1; i <= 2; i++)
		{
			Frames(0.5f);
			Console.WriteLine("tweens at " + i * 0.5f + " s: alpha " + sprite.alpha() + ", size " + sprite.width + "x" + sprite.height + ", at " + sprite.transform.position + ", camera " + Main.orthographicSize + ", volume " + music.volume);
		}
		// Ends the temporary prefs that Scene started.
		TempPrefs.End();
	}

	// The battle scene's state objects as the scene holds them: the game and tutorial cameras, the
	// bunker with its special-weapon sliders, the player's progress, the fade, the pause menu's texts
	// and modal, the tutorial overlay, the button checker and the state manager playing the level.
	public static void Scene(int level, string lang)
	{
		EngineLoop.Reset();
		// Progress goes to temporary prefs, so this run leaves no saved file.
		TempPrefs.Start("states-");
		TextManager.language = lang;
		LevelInfo.currentLevel = null;
		Screen.width = 480;
		Screen.height = 800;
		Cameras cams = new GameObject("Cameras").AddComponent<Cameras>();
		cams.main = Main = Cam("Main Camera");
		Main.tag = "MainCamera";
		Main.gameObject.AddComponent<ScreenInfo>();
		cams.tutorial = Tutorial = Cam("Tutorial Camera");
		// Starts disabled; the tutorial loop prints whether a tutorial state has switched it on.
		Tutorial.enabled = false;
		Bunker = new GameObject("Bunker").AddComponent<Bunker>();
		// Shares the bunker height with GameUnitsHost.
		Bunker.transform.position = new Vector3(0, GameUnitsHost.BunkerY, 0);
		Bunker.explosionPrefab = new GameObject("Explosion").AddComponent<ParticleSystem>();
		// The grenade and artillery sliders sit at x -200 and 200, y -350.
		Bunker.specialWeapons = new[] { Slider("Grenade", -200), Slider("Artillery", 200) };
		new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
		PlayerInfo.UnlockLevel(level);
		PlayerInfo.CurrentLevel = level;
		Fade = new GameObject("Fade").AddComponent<PackedSprite>();
		// Transparent black, so the fade is read back after game over.
		Fade.SetColor(new Color(0, 0, 0, 0));
		Fade.gameObject.AddComponent<Fading>();
		Pause = new GameObject("PauseObjects").AddComponent<PauseObjects>();
		// With size 400 on a 480x800 screen, the main camera spans x -240 to 240, so the menu
		// texts start well outside it at x 1100; the printed resume x shows where the pause state
		// moves them.
		Pause.resume = Text("ResumeText", 1100, 100);
		Pause.restart = Text("RestartText", 1100, 0);
		Pause.exit = Text("ExitText", 1100, -100);
		Pause.levelDay = Text("LevelDay", 1100, 200);
		Pause.newRecord = Text("NewRecord", 300, 150);
		GameObject sound = new GameObject("SoundButton");
		sound.transform.position = new Vector3(1100, -200, 0);
		// A 60-unit collider lets a tap at its centre hit the sound button.
		sound.transform.localScale = new Vector3(60, 60, 1);
		sound.AddComponent<Collider>();
		Pause.soundButton = sound.AddComponent<PackedSprite>();
		Pause.soundButton.animations = new[] { GameUnitsHost.Anim("on", 1, 0), GameUnitsHost.Anim("off", 1, 0) };
		Pause.modal = new GameObject("Modal");
		Pause.modalText = Text("ModalText", 0, 0);
		Pause.modalYes = Text("ModalYes", -100, -100);
		Pause.modalNo = Text("ModalNo", 100, -100);
		// Hidden until a state opens a dialog.
		Pause.modal.SetActive(false);
		Overlay = new GameObject("TutorialObjects").AddComponent<TutorialObjects>();
		Overlay.continueText = Text("ContinueText", 0, -300);
		Overlay.unitPopupText = Text("UnitPopupText", 0, 0);
		Overlay.tutorialText = Text("TutorialText", 0, 800).transform;
		Overlay.tutorialText.renderer.enabled = false;
		Overlay.noisePlane = Text("NoisePlane", 0, 0).transform;
		Overlay.noisePlane.renderer.enabled = false;
		Overlay.vignette = new GameObject("Vignette").AddComponent<PackedSprite>();
		Overlay.smash = new GameObject("Smash").AddComponent<PackedSprite>();
		new GameObject("DamageDisplay").AddComponent<DamageDisplay>().text = Text("DamageText", 0, 380);
		GameManager.ButtonChecker = new GameObject("ButtonChecker").AddComponent<ButtonChecker>();
		new GameObject("States").AddComponent<StateManager>();
		// The scene starts in the GameManager state, as the battle does.
		StateManager.ChangeState(GameManager.GetInstance());
	}

	static Camera Cam(string name)
	{
		Camera cam = new GameObject(name).AddComponent<Camera>();
		cam.orthographicSize = 400;
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	static ButtonToSwipe Slider(string name, float x)
	{
		GameObject go = new GameObject(name);
		go.transform.localPosition = new Vector3(x, -350, 0);
		return go.AddComponent<ButtonToSwipe>();
	}

	static TextMesh Text(string name, float x, float y)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		// Each text gets a Renderer, so the overlay can switch a text's renderer off.
		go.AddComponent<Renderer>();
		return go.AddComponent<TextMesh>();
	}

	/// <summary>
	/// Seconds are rounded to whole 0.05 s frames: 1 s runs 20, 0.6 s runs 12 and 0.05 s runs 1.
	/// </summary>
	public static void Frames(float seconds) { EngineLoop.Run(Mathf.RoundToInt(seconds / 0.05f), 0.05f); }

	public static void Key(KeyCode key)
	{
		// Held for one frame and released for one, so the states see both the press and the
		// release.
		Input.SetKey(key, true);
		Frames(0.05f);
		Input.SetKey(key, false);
		Frames(0.05f);
	}

	public static void Tap(Vector3 world)
	{
		// The world point goes through the main camera to screen coordinates before the mouse
		// button is pressed.
		Input.mousePosition = Main.WorldToScreenPoint(world);
		Key(KeyCode.Mouse0);
	}
}
