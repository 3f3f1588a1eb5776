using UnityEngine;

/// <summary>
/// Loads textures for a scene. Only the script binding names it.
/// </summary>
public class TextureLoader : MonoBehaviour
{
	protected internal TextureLoader(System.UIntPtr dummy) : base(dummy) {}
}
