using UnityEngine;

/// <summary>
/// Spawns the units of a wave; every unit stands at depth UNIT_Z.
/// </summary>
public class UnitSpawner : MonoBehaviour
{
	public const float UNIT_Z = 100f;
	
	protected internal UnitSpawner(System.UIntPtr dummy) : base(dummy) {}
}
