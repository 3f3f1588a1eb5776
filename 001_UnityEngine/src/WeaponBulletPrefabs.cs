using UnityEngine;

/// <summary>
/// Scene list of bullet prefabs by weapon. Only the script binding names it.
/// </summary>
public class WeaponBulletPrefabs : MonoBehaviour
{
	protected internal WeaponBulletPrefabs(System.UIntPtr dummy) : base(dummy) {}
}
