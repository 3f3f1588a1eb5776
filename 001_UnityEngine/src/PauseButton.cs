using UnityEngine;

/// <summary>
/// The in-game pause button.
/// </summary>
public class PauseButton : MonoBehaviour {
	/// <summary>
	/// Whether taps are checked against the button; the pause menu turns it off while it is open.
	/// </summary>
	public static bool ShouldCheckClick = true;

	protected internal PauseButton(System.UIntPtr dummy) : base(dummy) {}
}
