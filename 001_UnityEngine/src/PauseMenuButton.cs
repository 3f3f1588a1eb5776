using UnityEngine;

/// <summary>
/// A button of the pause menu. Only the script binding names it.
/// </summary>
public class PauseMenuButton : MonoBehaviour {
	protected internal PauseMenuButton(System.UIntPtr dummy) : base(dummy) {}
}
