using UnityEngine;

/// <summary>
/// Checks the taps on the buttons of the shop. Only the script binding names it.
/// </summary>
public class ShopButtonChecker : MonoBehaviour
{
	protected internal ShopButtonChecker(System.UIntPtr dummy) : base(dummy) {}
}
