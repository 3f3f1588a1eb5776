using UnityEngine;

/// <summary>
/// Scene script that starts a tutorial. Only the script binding names it.
/// </summary>
public class TutorialLauncher : MonoBehaviour {
	protected internal TutorialLauncher(System.UIntPtr dummy) : base(dummy) {}
}
