using UnityEngine;

/// <summary>
/// Input of the shop screen. Only the script binding names it.
/// </summary>
public class ShopInputManager : MonoBehaviour
{
	protected internal ShopInputManager(System.UIntPtr dummy) : base(dummy) {}
}
