using UnityEngine;

/// <summary>
/// One item of the shop list. Only the script binding names it.
/// </summary>
public class UIShopItem : MonoBehaviour
{
	protected internal UIShopItem(System.UIntPtr dummy) : base(dummy) {}
}
