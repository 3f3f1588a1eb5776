using UnityEngine;

/// <summary>
/// The animation of the stars won for a day. Only the script binding names it.
/// </summary>
public class StarsAnim : MonoBehaviour
{
	protected internal StarsAnim(System.UIntPtr dummy) : base(dummy) {}
}
