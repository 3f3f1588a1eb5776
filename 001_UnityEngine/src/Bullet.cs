using UnityEngine;

/// <summary>
/// A gun's bullet: flies from the barrel to its target and hits the unit there, or, when it has
/// a damage radius (explosive), every unit within it; then it shows its hit effect and goes back
/// to its pool. Infantry take the infantry damage, vehicles the vehicle damage.
/// </summary>
public class Bullet : MonoBehaviour
{
	public float speed = 1000;
	public PackedSprite sprite;
	public SphereCollider hitArea;
	public ParticleSystem bulletHitPrefab;
	public string hitSound;
	
	protected Gun gun;
	protected ManagedSpritePool<Bullet> parentPool;
	protected int damageInfantry;
	protected int damageVehicle;
	protected Transform target;
	protected BaseUnit targetUnit;
	protected Vector3 targetPos;
	protected bool flying;
	protected bool paused;
	
	void Awake() {
		sprite = GetComponent<PackedSprite>();
		hitArea = GetComponent<SphereCollider>();
	}
	
	public bool IsExplosive {
		get { return hitArea.radius > 0; }
	}
	
	public void SetParentPool(ManagedSpritePool<Bullet> pool) {
		parentPool = pool;
	}
	
	public void SetGun(Gun gun) {
		this.gun = gun;
	}
	
	public void SetDamage(int infantry, int vehicle) {
		damageInfantry = infantry;
		damageVehicle = vehicle;
	}
	
	public void SetRadius(float radius) {
		hitArea.radius = radius;
	}
	
	public void SetLayer(int layer) {
		Func.SetLayerRecursively(gameObject, layer);
	}
	
	public void SetOriginAndRot(Vector3 pos, Quaternion rot) {
		transform.position = pos;
		transform.rotation = rot;
	}
	
	/// <summary>
	/// The bullet follows a target transform to wherever it has moved.
	/// </summary>
	public void SetTarget(Transform target) {
		this.target = target;
		targetUnit = target.GetComponent<BaseUnit>();
		targetPos = target.position;
		flying = true;
	}
	
	public void SetTarget(Vector3 pos) {
		target = null;
		targetUnit = null;
		targetPos = pos;
		flying = true;
	}
	
	void Update() {
		if(paused || !flying) {
			return;
		}
		if(target != null) {
			targetPos = target.position;
		}
		Vector3 pos = transform.position;
		Vector3 delta = targetPos - pos;
		delta.z = 0;
		float step = speed*Time.deltaTime;
		if(delta.magnitude > step) {
			transform.position = pos + delta.normalized*step;
			return;
		}
		pos.x = targetPos.x;
		pos.y = targetPos.y;
		transform.position = pos;
		Explode();
	}
	
	protected virtual void Explode() {
		flying = false;
		if(IsExplosive) {
			foreach(BaseUnit unit in UnitExploder.UnitsAround(transform.position, hitArea.radius)) {
				HitUnit(unit);
			}
		}
		else if(targetUnit != null && !targetUnit.dead) {
			HitUnit(targetUnit);
		}
		if(bulletHitPrefab != null) {
			ParticleSystem ps = (ParticleSystem)Instantiate(bulletHitPrefab);
			ps.gameObject.layer = gameObject.layer;
			ps.transform.position = transform.position;
			ps.Play();
		}
		if(hitSound != null) {
			SoundManager.PlaySound(hitSound, Random.Range(0.8f, 1.2f));
		}
		Deactivate();
	}
	
	protected void HitUnit(BaseUnit unit) {
		unit.Hit(unit.Type == UnitTypeEnum.Infantry ? damageInfantry : damageVehicle, gun, this);
	}
	
	public void Deactivate() {
		flying = false;
		if(parentPool != null) {
			parentPool.Release(this);
		}
		else {
			gameObject.SetActive(false);
		}
	}
	
	public void Pause() {
		paused = true;
	}
	
	public void Unpause() {
		paused = false;
	}
	
	protected internal Bullet(System.UIntPtr dummy) : base(dummy) {}
}
