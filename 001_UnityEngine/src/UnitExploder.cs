using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes a unit explode when it dies: every other unit within the unit type's explosion radius
/// takes its explosion damage for infantry or for vehicles, as a forced explosion from this
/// unit's position.
/// </summary>
public class UnitExploder : MonoBehaviour
{
	protected int damageInfantry;
	protected int damageVehicle;
	protected float radius;
	
	public void SetParams() {
		BaseUnit unit = GetComponent<BaseUnit>();
		damageInfantry = unit.prototype.explDmgInfantry;
		damageVehicle = unit.prototype.explDmgVehicle;
		radius = unit.prototype.explRadius;
	}
	
	void Awake() {
		enabled = false;
	}
	
	/// <summary>
	/// BaseUnit.Die calls it; the blast comes in the exploder's next Update, once the unit is
	/// flagged dead, so the unit itself is left out.
	/// </summary>
	public void Enable() {
		enabled = true;
	}
	
	void Update() {
		enabled = false;
		Vector3 pos = transform.position;
		foreach(BaseUnit other in UnitsAround(pos, radius)) {
			other.Hit(other.Type == UnitTypeEnum.Infantry ? damageInfantry : damageVehicle, null, null, true, pos.x, pos.y, radius);
		}
	}
	
	/// <summary>
	/// The live top-level units within radius of pos, each checked as the loop reaches it.
	/// </summary>
	public static IEnumerable<BaseUnit> UnitsAround(Vector3 pos, float radius) {
		foreach(BaseUnit unit in FindObjectsOfType(typeof(BaseUnit))) {
			if(unit.parent == null && !unit.dead && Vector2.Distance(unit.transform.position, pos) <= radius) {
				yield return unit;
			}
		}
	}
	
	protected internal UnitExploder(System.UIntPtr dummy) : base(dummy) {}
}
