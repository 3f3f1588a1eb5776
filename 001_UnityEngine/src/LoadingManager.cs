using UnityEngine;

/// <summary>
/// The loading screen. Only the script binding names it.
/// </summary>
public class LoadingManager : MonoBehaviour
{
	protected internal LoadingManager(System.UIntPtr dummy) : base(dummy) {}
}
