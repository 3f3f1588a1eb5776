using UnityEngine;

/// <summary>
/// Builds a level scene. Only the script binding names it.
/// </summary>
public class LevelGenerator : MonoBehaviour
{
	protected internal LevelGenerator(System.UIntPtr dummy) : base(dummy) {}
}
