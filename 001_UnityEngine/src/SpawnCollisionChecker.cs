using UnityEngine;

/// <summary>
/// Checks a spawn point for overlapping units. Only the script binding names it.
/// </summary>
public class SpawnCollisionChecker : MonoBehaviour
{
	protected internal SpawnCollisionChecker(System.UIntPtr dummy) : base(dummy) {}
}
