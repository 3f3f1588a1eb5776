using UnityEngine;

/// <summary>
/// What a unit does each frame; BaseUnit updates the activity of top-level units and reads
/// isMoving to run its dust. Units walk down toward the bunker along their moveVector (straight
/// down when unset) at their speed.
/// </summary>
public class BaseUnitActivity
{
	public bool isMoving;
	
	protected BaseUnit unit;
	protected float time;
	
	public BaseUnitActivity(BaseUnit unit) {
		this.unit = unit;
		Reset();
	}
	
	public virtual void Reset() {
		isMoving = false;
		time = 0;
	}
	
	public virtual void Update() {
	}
	
	/// <summary>
	/// A flame collider touching the unit sets it burning in the flame gun that owns the collider.
	/// </summary>
	public virtual void OnCollisionEnter(GameObject other) {
		FlameGun flameGun = FindInParents<FlameGun>(other);
		if(flameGun != null) {
			flameGun.Collide(unit);
		}
		FlameGunOld flameGunOld = FindInParents<FlameGunOld>(other);
		if(flameGunOld != null) {
			flameGunOld.Collide(unit);
		}
	}
	
	public virtual void OnCollisionExit(GameObject other) {
		FlameGun flameGun = FindInParents<FlameGun>(other);
		if(flameGun != null) {
			flameGun.Uncollide(unit);
		}
		FlameGunOld flameGunOld = FindInParents<FlameGunOld>(other);
		if(flameGunOld != null) {
			flameGunOld.Uncollide(unit);
		}
	}
	
	protected static T FindInParents<T>(GameObject go) where T : Component {
		for(Transform t = go.transform; t != null; t = t.parent) {
			T found = t.GetComponent<T>();
			if(found != null) {
				return found;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Moves the unit one frame's step; returns false, without moving, once it has reached the
	/// bunker's line (the bottom of the screen when there is no bunker).
	/// </summary>
	protected bool MoveTowardBunker() {
		Bunker bunker = Bunker.GetInstance();
		float stopY = bunker != null ? bunker.transform.position.y : -ScreenInfo.Height/2;
		if(unit.transform.position.y <= stopY) {
			return false;
		}
		Move();
		return true;
	}
	
	protected void Move() {
		Vector3 dir = unit.moveVector == Vector3.zero ? Vector3.down : unit.moveVector.normalized;
		unit.transform.Translate(dir*unit.Speed*Time.deltaTime, Space.World);
	}
	
	/// <summary>
	/// Counts the shooting interval (the type's moveTime) and plays the shoot animation each time
	/// it runs out; returns true on the frames that shoot.
	/// </summary>
	protected bool UpdateShooting() {
		time += Time.deltaTime;
		if(time < unit.prototype.moveTime) {
			return false;
		}
		time = 0;
		if(unit.sprite != null) {
			unit.sprite.DoAnim(unit.RandomShootAnim());
		}
		return true;
	}
	
	protected internal BaseUnitActivity(System.UIntPtr dummy) {}
}
