using UnityEngine;

/// <summary>
/// One item of the store. Only the script binding names it.
/// </summary>
public class StoreItem : MonoBehaviour
{
	protected internal StoreItem(System.UIntPtr dummy) : base(dummy) {}
}
