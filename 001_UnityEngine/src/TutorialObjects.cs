using UnityEngine;

/// <summary>
/// The tutorial overlay's scene objects, set in the scene.
/// </summary>
public class TutorialObjects : MonoBehaviour {
	public TextMesh continueText;
	public TextMesh unitPopupText;
	public Transform tutorialText;
	public Transform noisePlane;
	public PackedSprite vignette;
	public PackedSprite smash;

	private static TutorialObjects instance;

	public static TextMesh ContinueText {
		get { return instance.continueText; }
	}

	public static TextMesh UnitPopupText {
		get { return instance.unitPopupText; }
	}

	/// <summary>
	/// The panel that slides in with the tutorial's message in its TextMesh.
	/// </summary>
	public static Transform TutorialText {
		get { return instance.tutorialText; }
	}

	public static Transform NoisePlane {
		get { return instance.noisePlane; }
	}

	public static PackedSprite Vignette {
		get { return instance.vignette; }
	}

	public static PackedSprite Smash {
		get { return instance.smash; }
	}

	void Awake() {
		instance = this;
	}

	protected internal TutorialObjects(System.UIntPtr dummy) : base(dummy) {}
}
