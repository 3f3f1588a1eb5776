using UnityEngine;

/// <summary>
/// Input lock of the in-app screen, set while its modal is up.
/// </summary>
public class InAppsInputManager : MonoBehaviour
{
	public static bool Locked;
	
	protected internal InAppsInputManager(System.UIntPtr dummy) : base(dummy) {}
}
