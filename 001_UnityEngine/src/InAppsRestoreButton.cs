using UnityEngine;

/// <summary>
/// The restore-purchases button of the in-app purchase screen. Only the script binding names it.
/// </summary>
public class InAppsRestoreButton : MonoBehaviour
{
	protected internal InAppsRestoreButton(System.UIntPtr dummy) : base(dummy) {}
}
