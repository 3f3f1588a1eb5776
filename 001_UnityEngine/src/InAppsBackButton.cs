using UnityEngine;

/// <summary>
/// The back button of the in-app purchase screen. Only the script binding names it.
/// </summary>
public class InAppsBackButton : MonoBehaviour
{
	protected internal InAppsBackButton(System.UIntPtr dummy) : base(dummy) {}
}
