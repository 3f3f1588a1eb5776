using UnityEngine;

/// <summary>
/// Creates text shadows. Only the script binding names it.
/// </summary>
public class TextShadowCreator : MonoBehaviour
{
	protected internal TextShadowCreator(System.UIntPtr dummy) : base(dummy) {}
}
