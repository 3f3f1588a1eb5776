using UnityEngine;

/// <summary>
/// Reads taps on the level select scene. Only the script binding names it.
/// </summary>
public class LevelSelectInputManager : MonoBehaviour {
	protected internal LevelSelectInputManager(System.UIntPtr dummy) : base(dummy) {}
}
