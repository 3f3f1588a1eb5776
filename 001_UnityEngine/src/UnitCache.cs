using UnityEngine;

/// <summary>
/// Scene cache of units. Only the script binding names it.
/// </summary>
public class UnitCache : MonoBehaviour
{
	protected internal UnitCache(System.UIntPtr dummy) : base(dummy) {}
}
