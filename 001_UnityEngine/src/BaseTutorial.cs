using UnityEngine;

/// <summary>
/// A tutorial TutorialState runs: the constructor writes its message on the tutorial text,
/// Start runs once the text has slid in, Update every frame after that, and Exit once the text
/// has slid out, marking the tutorial done.
/// </summary>
public class BaseTutorial {
	public bool started;

	protected string id;

	protected BaseTutorial(string id, string message) {
		this.id = id;
		TutorialObjects.TutorialText.GetComponent<TextMesh>().text = TextManager.Get(message);
	}

	public void Start() {
		started = true;
	}

	public void Update() {
	}

	public void Exit() {
		TutorialObjects.TutorialText.renderer.enabled = false;
		PlayerInfo.SetTutorialDone(id, true);
	}

	protected internal BaseTutorial(System.UIntPtr dummy) {}
}
