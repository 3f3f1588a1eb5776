using UnityEngine;

/// <summary>
/// The shadow of a text. Only the script binding names it.
/// </summary>
public class TextShadow : MonoBehaviour
{
	protected internal TextShadow(System.UIntPtr dummy) : base(dummy) {}
}
