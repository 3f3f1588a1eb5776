using UnityEngine;

/// <summary>
/// The scene's game camera and tutorial camera, set in the scene.
/// </summary>
public class Cameras : MonoBehaviour {
	public Camera main;
	public Camera tutorial;

	private static Cameras instance;

	public static Camera Main {
		get { return instance.main; }
	}

	public static Camera Tutorial {
		get { return instance.tutorial; }
	}

	void Awake() {
		instance = this;
	}
}
