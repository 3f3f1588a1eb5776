using System;
using System.IO;
using System.Linq;
using StateMachineCore;
using UnityEngine;
using UnityEngine.Internal.Types;

// Game states and tweens in the battle scene: pause menu (Escape, sound tap, restart), game over
// after the given kills, each tutorial (taps at 1 s and 4 s), then sprite, camera and volume tweens.
//   game [level=2] [lang=pl] [kills=12] [tutorials=targeting,grenade] [seed=1]
static class GameStatesHost
{
	static Camera main, tutorial;
	static PauseObjects p;
	static TutorialObjects tut;

	static int State { get { return StateManager.CurrentState.Type(); } }

	public static void Run(string[] args)
	{
		UnityEngine.Random.seed = int.Parse(HostInputs.Get("seed", "1"));
		Scene(int.Parse(HostInputs.Get("level", "0")), HostInputs.Get("lang", "en"));

		StateManager.ChangeState((FSMState<StateManager>)new PauseStateBinding().CreateInstance());
		Key(KeyCode.Escape);
		Console.WriteLine("pause: \"" + p.levelDay.text + "\", Escape while sliding in -> state " + State);
		Frames(1f);
		Console.Write("pause: arrived, resume x " + p.resume.transform.position.x + ", locked " + PauseState.inputLocked);
		Tap(p.soundButton.transform.position);
		Console.WriteLine("; sound tapped -> sound " + PlayerInfo.SoundEnabled + ", locked " + PauseState.inputLocked);
		PauseState.ButtonClicked("RestartText");
		Key(KeyCode.Escape);
		Console.WriteLine("pause: restart -> \"" + p.modalText.text + "\" [" + p.modalYes.text + "/" + p.modalNo.text + "], Escape -> state " + State);
		PauseState.ButtonClicked("ResumeText");
		Frames(1f);
		Console.WriteLine("pause: resume -> state " + State + ", closed " + PauseState.pauseClosed + ", resume x " + p.resume.transform.position.x);

		for (int i = int.Parse(HostInputs.Get("kills", "12")); i > 0; i--)
			GameManager.Killed(null);
		float start = Time.time;
		StateManager.ChangeState(new GameOverState());
		Frames(1f);
		Console.WriteLine("game over: camera size " + main.orthographicSize + " at " + main.transform.position);
		while (PauseObjects.ModalName != "GameOver" && Time.time - start < 10)
			Frames(0.05f);
		Console.WriteLine("game over: explosions " + (UnityEngine.Object.FindObjectsOfType(typeof(ParticleSystem)).Length - 1) + ", fade " + GameObject.Find("Fade").GetComponent<PackedSprite>().color + " after " + (Time.time - start).ToString("0.00") + " s, \"" + p.modalText.text.Replace("\n", " ") + "\", survival best " + PlayerInfo.SurvivalBest("survival"));
		StateManager.ChangeState(GameManager.GetInstance());

		foreach (string id in HostInputs.Get("tutorials", "targeting,medal,multitargeting,grenade,artillery").Split(','))
		{
			StateManager.ChangeState(new TutorialState(id));
			Console.Write("tutorial " + id + ": \"" + tut.tutorialText.GetComponent<TextMesh>().text + "\", tutorial camera " + tutorial.enabled);
			Frames(1f);
			Tap(Vector3.zero);
			Console.Write(", tap at 1 s -> state " + State);
			Frames(3f);
			Console.Write(", \"" + tut.continueText.text + "\" alpha " + tut.continueText.alpha().ToString("0.00"));
			Tap(Vector3.zero);
			Frames(0.6f);
			Console.WriteLine(", tap -> state " + State + ", main camera " + main.enabled + ", done " + PlayerInfo.IsTutorialDone(id));
		}

		PackedSprite sprite = new GameObject("Sprite").AddComponent<PackedSprite>();
		AudioSource music = sprite.gameObject.AddComponent<AudioSource>();
		Go.to(sprite, 1f, new TweenConfig().spriteAlpha(0.2f).spriteSize(new Vector2(30, 40)).spritePosition(new Vector2(100, 50), true));
		Go.to(main.transform, 1f, new TweenConfig().orthographicSize(-100, true));
		Go.from(music, 1f, new TweenConfig().volume(0));
		for (int i = 1; i <= 2; i++)
		{
			Frames(0.5f);
			Console.WriteLine("tweens at " + i * 0.5f + " s: alpha " + sprite.alpha() + ", size " + sprite.width + "x" + sprite.height + ", at " + sprite.transform.position + ", camera " + main.orthographicSize + ", volume " + music.volume);
		}
	}

	static void Scene(int level, string lang)
	{
		EngineLoop.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "states-" + Path.GetRandomFileName());
		TextManager.language = lang;
		LevelInfo.currentLevel = null;
		Cameras cams = new GameObject("Cameras").AddComponent<Cameras>();
		cams.main = main = Cam("Main Camera");
		main.tag = "MainCamera";
		main.gameObject.AddComponent<ScreenInfo>();
		cams.tutorial = tutorial = Cam("Tutorial Camera");
		tutorial.enabled = false;
		Bunker bunker = new GameObject("Bunker").AddComponent<Bunker>();
		bunker.transform.position = new Vector3(0, -400, 0);
		bunker.explosionPrefab = new GameObject("Explosion").AddComponent<ParticleSystem>();
		new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
		PlayerInfo.CurrentLevel = level;
		new GameObject("Fade").AddComponent<PackedSprite>().gameObject.AddComponent<Fading>();
		p = new GameObject("PauseObjects").AddComponent<PauseObjects>();
		p.resume = Text("ResumeText", 1100, 100);
		p.restart = Text("RestartText", 1100, 0);
		p.exit = Text("ExitText", 1100, -100);
		p.levelDay = Text("LevelDay", 1100, 200);
		p.newRecord = Text("NewRecord", 0, 150);
		p.soundButton = Text("SoundButton", 1100, -200).gameObject.AddComponent<PackedSprite>();
		p.soundButton.transform.localScale = new Vector3(60, 60, 1);
		p.soundButton.gameObject.AddComponent<Collider>();
		p.soundButton.animations = new[] { new UVAnimation { name = "on" }, new UVAnimation { name = "off" } };
		p.modal = new GameObject("Modal");
		p.modalText = Text("ModalText", 0, 0);
		p.modalYes = Text("ModalYes", 0, -100);
		p.modalNo = Text("ModalNo", 0, -100);
		tut = new GameObject("TutorialObjects").AddComponent<TutorialObjects>();
		tut.continueText = Text("ContinueText", 0, -300);
		tut.unitPopupText = Text("UnitPopupText", 0, 0);
		tut.tutorialText = Text("TutorialText", 0, 960).transform;
		tut.noisePlane = Text("Noise", 0, 0).transform;
		tut.vignette = new GameObject("Vignette").AddComponent<PackedSprite>();
		tut.smash = new GameObject("Smash").AddComponent<PackedSprite>();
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

	static void Frames(float seconds) { EngineLoop.Run(Mathf.RoundToInt(seconds / 0.05f), 0.05f); }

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
