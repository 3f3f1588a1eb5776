using UnityEngine;

/// <summary>
/// Makes a unit explode when it dies: every other unit within the unit type's explosion radius
/// takes its explosion damage for infantry or for vehicles, as a forced explosion from this
/// unit's position.
/// </summary>
public class UnitExploder : MonoBehaviour
{
	protected BaseUnit unit;
	protected int damageInfantry;
	protected int damageVehicle;
	protected float radius;
	
	public void SetParams() {
		unit = GetComponent<BaseUnit>();
		damageInfantry = unit.prototype.explDmgInfantry;
		damageVehicle = unit.prototype.explDmgVehicle;
		radius = unit.prototype.explRadius;
	}
	
	public void Enable() {
		Vector3 pos = transform.position;
		foreach(BaseUnit other in FindObjectsOfType(typeof(BaseUnit))) {
			if((object)other == (object)unit || other.parent != null || other.dead) {
				continue;
			}
			if(Vector2.Distance(other.transform.position, pos) <= radius) {
				other.Hit(other.Type == UnitTypeEnum.Infantry ? damageInfantry : damageVehicle, null, null, true, pos.x, pos.y, radius);
			}
		}
	}
	
	protected internal UnitExploder(System.UIntPtr dummy) : base(dummy) {}
}
