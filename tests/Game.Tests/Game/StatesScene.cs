using System.IO;
using UnityEngine;

namespace Game.Tests
{
	// Builds the battle scene's state objects as the scene holds them: the game and tutorial
	// cameras, the bunker with its special-weapon sliders, the player's progress, the fade, the
	// pause menu's texts and modal, the tutorial overlay, the button checker and the state manager
	// playing the current level.
	static class StatesScene
	{
		public static Camera Main, Tutorial;
		public static PackedSprite Fade;
		public static PauseObjects Pause;
		public static TutorialObjects Overlay;
		public static Bunker Bunker;

		public static void Begin(int level = 0)
		{
			EngineLoop.Reset();
			PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "states-" + Path.GetRandomFileName());
			TextManager.language = "en";
			LevelInfo.currentLevel = null;
			PauseObjects.ModalName = null;
			Main = Cam("Main Camera");
			Main.tag = "MainCamera";
			Main.gameObject.AddComponent<ScreenInfo>();
			Tutorial = Cam("Tutorial Camera");
			Tutorial.enabled = false;
			Cameras cams = new GameObject("Cameras").AddComponent<Cameras>();
			cams.main = Main;
			cams.tutorial = Tutorial;

			Bunker = new GameObject("Bunker").AddComponent<Bunker>();
			Bunker.transform.position = new Vector3(0, -400, 0);
			Bunker.explosionPrefab = new GameObject("Explosion").AddComponent<ParticleSystem>();
			Bunker.specialWeapons = new[] { Slider("Grenade", -200), Slider("Artillery", 200) };

			new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
			PlayerInfo.CurrentLevel = level;

			GameObject fade = new GameObject("Fade");
			Fade = fade.AddComponent<PackedSprite>();
			Fade.SetColor(new Color(0, 0, 0, 0));
			fade.AddComponent<Fading>();

			Pause = new GameObject("PauseObjects").AddComponent<PauseObjects>();
			Pause.resume = Text("ResumeText", 1100, 100);
			Pause.restart = Text("RestartText", 1100, 0);
			Pause.exit = Text("ExitText", 1100, -100);
			Pause.levelDay = Text("LevelDay", 1100, 200);
			Pause.newRecord = Text("NewRecord", 300, 150);
			GameObject sound = new GameObject("SoundButton");
			sound.transform.position = new Vector3(1100, -200, 0);
			sound.transform.localScale = new Vector3(60, 60, 1);
			sound.AddComponent<Collider>();
			Pause.soundButton = sound.AddComponent<PackedSprite>();
			Pause.soundButton.animations = new[] { Anim("on"), Anim("off") };
			Pause.modal = new GameObject("Modal");
			Pause.modalText = Text("ModalText", 0, 0);
			Pause.modalYes = Text("ModalYes", -100, -100);
			Pause.modalNo = Text("ModalNo", 100, -100);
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
			StateManager.ChangeState(GameManager.GetInstance());
		}

		// Frames of 50 ms for the given seconds.
		public static void Run(float seconds)
		{
			EngineLoop.Run(Mathf.RoundToInt(seconds / 0.05f), 0.05f);
		}

		// A tap: pressed in one frame, released in the next, at a world point of the game camera.
		public static void Tap(Vector3 world)
		{
			Input.mousePosition = Main.WorldToScreenPoint(world);
			Input.SetMouseButton(0, true);
			EngineLoop.Step(0.05f);
			Input.SetMouseButton(0, false);
			EngineLoop.Step(0.05f);
		}

		public static void Key(KeyCode key)
		{
			Input.SetKey(key, true);
			EngineLoop.Step(0.05f);
			Input.SetKey(key, false);
			EngineLoop.Step(0.05f);
		}

		static Camera Cam(string name)
		{
			Camera cam = new GameObject(name).AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 400;
			cam.aspect = 480f / 800f;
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
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<TextMesh>();
		}

		public static UVAnimation Anim(string name, int frames = 1)
		{
			UVAnimation anim = new UVAnimation();
			anim.name = name;
			anim.frames = new Rect[frames];
			return anim;
		}
	}
}
