using UnityEngine;

/// <summary>
/// Runs the main menu scene. Only the script binding names it.
/// </summary>
public class MainMenuManager : MonoBehaviour {
	protected internal MainMenuManager(System.UIntPtr dummy) : base(dummy) {}
}
