using UnityEngine;

/// <summary>
/// Runs down to the bunker's line and blows itself up there: it dies in a forced explosion of
/// its type's radius, which its UnitExploder spreads to the units around.
/// </summary>
public class KamikazeActivity : BaseUnitActivity
{
	public KamikazeActivity(BaseUnit unit) : base(unit) {}
	
	public override void Update() {
		isMoving = MoveTowardBunker();
		if(!isMoving) {
			Vector3 pos = unit.transform.position;
			unit.Hit(unit.Life, null, null, true, pos.x, pos.y, unit.prototype.explRadius);
		}
	}
	
	protected internal KamikazeActivity(System.UIntPtr dummy) : base(dummy) {}
}
