using UnityEngine;

/// <summary>
/// Finds the main menu button under a tap. Only the script binding names it.
/// </summary>
public class MainMenuButtonChecker : MonoBehaviour {
	protected internal MainMenuButtonChecker(System.UIntPtr dummy) : base(dummy) {}
}
