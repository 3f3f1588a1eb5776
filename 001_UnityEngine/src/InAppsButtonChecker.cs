using UnityEngine;

/// <summary>
/// Checks the taps on the buttons of the in-app purchase screen. Only the script binding names it.
/// </summary>
public class InAppsButtonChecker : MonoBehaviour
{
	protected internal InAppsButtonChecker(System.UIntPtr dummy) : base(dummy) {}
}
