using UnityEngine;

/// <summary>
/// Listens to a sprite mesh. Only the script binding names it.
/// </summary>
public class SpriteMeshListener : MonoBehaviour
{
	protected internal SpriteMeshListener(System.UIntPtr dummy) : base(dummy) {}
}
