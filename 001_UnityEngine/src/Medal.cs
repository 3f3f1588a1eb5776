using UnityEngine;

/// <summary>
/// Medal dropped by a killed unit. Only the script binding names it.
/// </summary>
public class Medal : MonoBehaviour
{
	protected internal Medal(System.UIntPtr dummy) : base(dummy) {}
}
