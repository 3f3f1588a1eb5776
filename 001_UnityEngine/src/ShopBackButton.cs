using UnityEngine;

/// <summary>
/// The back button of the shop. Only the script binding names it.
/// </summary>
public class ShopBackButton : MonoBehaviour
{
	protected internal ShopBackButton(System.UIntPtr dummy) : base(dummy) {}
}
