using System;
using System.IO;
using System.Linq;
using StateMachineCore;
using UnityEngine;
using UnityEngine.Internal.Types;

// Game states and tweens: in the battle scene, enters the pause menu (Escape resumes, the sound
// button is tapped, restart asks), a game over with the given kills, and each tutorial (taps and
// frames fed through Input), then runs the sprite, camera and volume tweens and prints the values.
//   game [level=2] [lang=pl] [kills=12] [tutorials=targeting,grenade] [seed=1]
static class GameStatesHost
{
	static Camera main, tutorial;
	static PauseObjects pause;
	static TutorialObjects overlay;

	public static void Run(string[] args)
	{
		var input = args.Where(a => a.Contains('=')).ToDictionary(a => a.Split('=')[0], a => a.Substring(a.IndexOf('=') + 1));
		string Get(string key, string def) { return input.TryGetValue(key, out string v) ? v : def; }
		UnityEngine.Random.seed = int.Parse(Get("seed", "1"));
		Scene(int.Parse(Get("level", "0")), Get("lang", "en"));

		StateManager.ChangeState((FSMState<StateManager>)new PauseStateBinding().CreateInstance());
		Console.WriteLine("pause: \"" + pause.levelDay.text + "\", input locked " + PauseState.inputLocked);
		Key(KeyCode.Escape);
		Console.WriteLine("pause: Escape while sliding in -> state " + StateManager.CurrentState.Type());
		Frames(1f);
		Console.WriteLine("pause: arrived, resume x " + pause.resume.transform.position.x + ", sound x " + pause.soundButton.transform.position.x + ", input locked " + PauseState.inputLocked);
		Tap(pause.soundButton.transform.position);
		Console.WriteLine("pause: sound button tapped -> sound " + PlayerInfo.SoundEnabled + ", input locked " + PauseState.inputLocked);
		PauseState.ButtonClicked("SoundButton");
		PauseState.ButtonClicked("RestartText");
		Console.WriteLine("pause: restart -> modal \"" + pause.modalText.text + "\" [" + pause.modalYes.text + "/" + pause.modalNo.text + "]");
		Key(KeyCode.Escape);
		Console.WriteLine("pause: Escape under the modal -> state " + StateManager.CurrentState.Type());
		PauseState.ButtonClicked("ResumeText");
		Frames(1f);
		Console.WriteLine("pause: resume -> state " + StateManager.CurrentState.Type() + ", closed " + PauseState.pauseClosed + ", resume x " + pause.resume.transform.position.x);

		for (int i = int.Parse(Get("kills", "12")); i > 0; i--)
			GameManager.Killed(null);
		StateManager.ChangeState(new GameOverState());
		Frames(1f);
		Console.WriteLine("game over: camera size " + main.orthographicSize + " at " + main.transform.position);
		for (float t = 1; !pause.modal.activeSelf && t < 10; t += 0.05f)
			Frames(0.05f);
		Console.WriteLine("game over: explosions " + (UnityEngine.Object.FindObjectsOfType(typeof(ParticleSystem)).Length - 1) + ", fade " + UnityEngine.Object.FindObjectOfType<Fading>().GetComponent<PackedSprite>().color + ", at " + Time.time.ToString("0.00") + " s modal \"" + pause.modalText.text.Replace("\n", " ") + "\", survival best " + PlayerInfo.SurvivalBest("survival"));
		StateManager.ChangeState(GameManager.GetInstance());

		foreach (string id in Get("tutorials", "targeting,medal,multitargeting,grenade,artillery").Split(','))
		{
			StateManager.ChangeState(new TutorialState(id));
			Console.Write("tutorial " + id + ": \"" + overlay.tutorialText.GetComponent<TextMesh>().text + "\", tutorial camera " + tutorial.enabled);
			Frames(1f);
			Tap(Vector3.zero);
			Console.Write(", tap at 1 s -> state " + StateManager.CurrentState.Type());
			Frames(3f);
			Console.Write(", \"" + overlay.continueText.text + "\" alpha " + overlay.continueText.alpha().ToString("0.00"));
			Tap(Vector3.zero);
			Frames(0.6f);
			Console.WriteLine(", tap -> state " + StateManager.CurrentState.Type() + ", main camera " + main.enabled + ", done " + PlayerInfo.IsTutorialDone(id));
		}

		PackedSprite sprite = new GameObject("Sprite").AddComponent<PackedSprite>();
		sprite.SetSize(10, 20);
		AudioSource music = new GameObject("Music").AddComponent<AudioSource>();
		Go.to(sprite, 1f, new TweenConfig().spriteAlpha(0.2f).spriteSize(new Vector2(30, 40)).spritePosition(new Vector2(100, 50), true));
		Go.to(main.transform, 1f, new TweenConfig().orthographicSize(-100, true));
		Go.from(music, 1f, new TweenConfig().volume(0));
		for (int i = 0; i < 2; i++)
		{
			Frames(0.5f);
			Console.WriteLine("tweens at " + (i + 1) * 0.5f + " s: alpha " + sprite.alpha() + ", size " + sprite.width + "x" + sprite.height + ", position " + sprite.transform.position + ", camera size " + main.orthographicSize + ", volume " + music.volume);
		}
	}

	static void Scene(int level, string lang)
	{
		EngineLoop.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "states-" + Path.GetRandomFileName());
		TextManager.language = lang;
		LevelInfo.currentLevel = null;
		main = Cam("Main Camera");
		main.tag = "MainCamera";
		main.gameObject.AddComponent<ScreenInfo>();
		tutorial = Cam("Tutorial Camera");
		tutorial.enabled = false;
		Cameras cams = new GameObject("Cameras").AddComponent<Cameras>();
		cams.main = main;
		cams.tutorial = tutorial;
		Bunker bunker = new GameObject("Bunker").AddComponent<Bunker>();
		bunker.transform.position = new Vector3(0, -400, 0);
		bunker.explosionPrefab = new GameObject("Explosion").AddComponent<ParticleSystem>();
		bunker.specialWeapons = new[] { new GameObject("Grenade").AddComponent<ButtonToSwipe>() };
		new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
		PlayerInfo.CurrentLevel = level;
		new GameObject("Fade").AddComponent<PackedSprite>().gameObject.AddComponent<Fading>();
		pause = new GameObject("PauseObjects").AddComponent<PauseObjects>();
		pause.resume = Text("ResumeText", 1100, 100);
		pause.restart = Text("RestartText", 1100, 0);
		pause.exit = Text("ExitText", 1100, -100);
		pause.levelDay = Text("LevelDay", 1100, 200);
		pause.newRecord = Text("NewRecord", 300, 150);
		pause.soundButton = new GameObject("SoundButton").AddComponent<PackedSprite>();
		pause.soundButton.transform.position = new Vector3(1100, -200, 0);
		pause.soundButton.transform.localScale = new Vector3(60, 60, 1);
		pause.soundButton.gameObject.AddComponent<Collider>();
		pause.soundButton.animations = new[] { new UVAnimation { name = "on" }, new UVAnimation { name = "off" } };
		pause.modal = new GameObject("Modal");
		pause.modal.SetActive(false);
		pause.modalText = Text("ModalText", 0, 0);
		pause.modalYes = Text("ModalYes", -100, -100);
		pause.modalNo = Text("ModalNo", 100, -100);
		overlay = new GameObject("TutorialObjects").AddComponent<TutorialObjects>();
		overlay.continueText = Text("ContinueText", 0, -300);
		overlay.unitPopupText = Text("UnitPopupText", 0, 0);
		overlay.tutorialText = Text("TutorialText", 0, 960).transform;
		overlay.noisePlane = Text("NoisePlane", 0, 0).transform;
		overlay.vignette = new GameObject("Vignette").AddComponent<PackedSprite>();
		overlay.smash = new GameObject("Smash").AddComponent<PackedSprite>();
		new GameObject("DamageDisplay").AddComponent<DamageDisplay>().text = Text("DamageText", 0, 380);
		GameManager.ButtonChecker = new GameObject("ButtonChecker").AddComponent<ButtonChecker>();
		new GameObject("States").AddComponent<StateManager>();
		StateManager.ChangeState(GameManager.GetInstance());
	}

	static Camera Cam(string name)
	{
		Camera cam = new GameObject(name).AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 400;
		cam.aspect = 0.6f;
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	static TextMesh Text(string name, float x, float y)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<TextMesh>();
	}

	static void Frames(float seconds)
	{
		EngineLoop.Run(Mathf.RoundToInt(seconds / 0.05f), 0.05f);
	}

	static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		Frames(0.05f);
		Input.SetKey(key, false);
		Frames(0.05f);
	}

	static void Tap(Vector3 world)
	{
		Input.mousePosition = main.WorldToScreenPoint(world);
		Key(KeyCode.Mouse0);
	}
}
