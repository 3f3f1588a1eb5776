using UnityEngine;

/// <summary>
/// Button that loads another scene. Only the script binding names it.
/// </summary>
public class LoadSceneButton : MonoBehaviour {
	protected internal LoadSceneButton(System.UIntPtr dummy) : base(dummy) {}
}
