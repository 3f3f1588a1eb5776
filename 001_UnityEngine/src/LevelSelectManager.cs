using UnityEngine;

/// <summary>
/// Runs the level select scene. Only the script binding names it.
/// </summary>
public class LevelSelectManager : MonoBehaviour {
	protected internal LevelSelectManager(System.UIntPtr dummy) : base(dummy) {}
}
