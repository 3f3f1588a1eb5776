using UnityEngine;

/// <summary>
/// A button of the main menu. Only the script binding names it.
/// </summary>
public class MainMenuButton : MonoBehaviour {
	protected internal MainMenuButton(System.UIntPtr dummy) : base(dummy) {}
}
