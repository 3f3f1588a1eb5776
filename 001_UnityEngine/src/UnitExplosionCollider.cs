using UnityEngine;

/// <summary>
/// Trigger collider of a unit explosion. Only the script binding names it.
/// </summary>
public class UnitExplosionCollider : MonoBehaviour
{
	protected internal UnitExplosionCollider(System.UIntPtr dummy) : base(dummy) {}
}
