using UnityEngine;

/// <summary>
/// Scene registry of object pools. Only the script binding names it.
/// </summary>
public class Pools : MonoBehaviour
{
	protected internal Pools(System.UIntPtr dummy) : base(dummy) {}
}
