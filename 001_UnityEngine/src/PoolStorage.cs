using UnityEngine;

/// <summary>
/// Scene holder of pooled objects. Only the script binding names it.
/// </summary>
public class PoolStorage : MonoBehaviour
{
	protected internal PoolStorage(System.UIntPtr dummy) : base(dummy) {}
}
