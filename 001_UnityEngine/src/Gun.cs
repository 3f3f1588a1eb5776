/*
 * A turret weapon component that rotates around bunkerBase toward a target, fires pooled bullets
 * on a cooldown and animates barrel recoil. Start loads stats from the player's item in this slot,
 * builds the muzzle particle cache, picks sounds, then fills the bullet pool. InitSounds must run
 * before InitBullets, since bullets copy hitSound and the anti-vehicle item swaps bulletPrefab.
 * Setting a target starts a timed sweep lasting Crosshair.targetingTime, after which Update tracks
 * the target each frame and fires whenever nextShotIn reaches zero.
 */
using UnityEngine;

public class Gun : MonoBehaviour,UnityEngine.IUnitySerializable
{
	public Transform bunkerBase;
	public float shotFreq = 0.3f;
	public Crosshair crosshair;
	public PackedSprite barrel;
	public Vector3 recoilDirection;
	public float nextShotIn;
	
	public int damageInfantry = 3;
	public int damageVehicle = 3;
	
	public float dmgRadius;
	
	public Transform flash;
	public ParticleSystem shotPrefab;
	public Bullet bulletPrefab;
	public ManagedSpritePool<Bullet> bullets;
	
	public Transform target;
	public Vector3 targetV3;
	public bool targetV3isSet = false;
	public BaseUnit targetUnit;
	public SlotEnum slot;
	
	public Reloading reloading;
	
	public Transform bulletHolder;
	
	protected float prevAngle;
	protected float currentAngle;
	protected float startAngle;
	protected float targetAngle;
	protected float targetTime;
	protected bool targeting;
	protected float currentRecoil;
	protected float recoilTime;
	protected CacheWithPrefab<ParticleSystem> shots;
	protected float recoilAmount = -10f;
	protected Transform barrelTransform;
	protected ShopItem item;
	protected int itemLevel;
	protected bool paused=false;
	protected SpriteManager spriteManagerForBullets;
	protected string fireSound;
	protected string hitSound;
	
	protected virtual void Start ()
	{
		spriteManagerForBullets = UnitFactory.BunkerSM;
				
		SetItemParams();
		InitShots();
		InitSounds();
		InitBullets();
		
		if (barrel != null)
			barrelTransform = barrel.transform;
	}
	
	protected virtual void InitShots()
	{
		if (shotPrefab != null)
		{
			// Sized so 1.5 seconds of shots can play at once; e.g. shotFreq 0.3 gives ceil(5) = 5,
			// while shotFreq 1.0 gives 2, raised to the minimum of 3.
			int count = Mathf.CeilToInt(1.5f/shotFreq);
			count = Mathf.Max(count,3);
			
			shots = new CacheWithPrefab<ParticleSystem>(count);
			shots.SetPrefab(shotPrefab);
			shots.Fill();
			
			foreach (ParticleSystem ps in shots)
			{
				ps.transform.position = flash.position;
				// The flash's z rotation is converted to radians before being applied to each
				// effect.
				ps.transform.RotateAroundLocal(Vector3.forward, flash.localRotation.eulerAngles.z * Mathf.Deg2Rad);
				// Parented after positioning so the effects move with the flash as the turret
				// rotates.
				ps.transform.parent = flash;
				
				Func.SetLayerRecursively(ps.gameObject,gameObject.layer);
				ps.Stop();
			}
		}
	}
	
	protected virtual void InitBullets()
	{
		if (bulletPrefab == null)
			return;
		
		// The pool holds 20 bullets, parented to bulletHolder or, when that is unset, to
		// bunkerBase.
		bullets = new ManagedSpritePool<Bullet>(20);
		bullets.SetSpriteManager(spriteManagerForBullets);
		bullets.SetPrefab(bulletPrefab);
		bullets.SetParent(bulletHolder != null ? bulletHolder : bunkerBase);
		bullets.Fill();
		
		foreach (Bullet bullet in bullets)
		{
			bullet.gameObject.layer = gameObject.layer;
			bullet.SetParentPool(bullets);
			// Stats are copied into each bullet when the pool is filled, so later stat changes
			// need RefreshBullets.
			bullet.SetDamage(damageInfantry,damageVehicle);
			bullet.SetRadius(dmgRadius);
			bullet.hitSound = hitSound;
				
		}
	}
	
	/// <summary>
	/// Reapplies layer, damage, radius and hit sound to every pooled bullet; bullets must already
	/// exist, so call it only after InitBullets built the pool.
	/// </summary>
	public void RefreshBullets()
	{
		foreach (Bullet bullet in bullets)
		{
			bullet.SetLayer(gameObject.layer);
			bullet.SetParentPool(bullets);
			bullet.SetDamage(damageInfantry,damageVehicle);
			bullet.SetRadius(dmgRadius);
			bullet.hitSound = hitSound;
				
		}
	}
	
	protected virtual void Update ()
	{
		if (paused) return;
		
		// The cooldown keeps running during the sweep, so a shot can be ready as soon as it ends;
		// when idle it goes negative, which CanAutoShoot reads as ready.
		nextShotIn -= Time.deltaTime;
		
		if (targeting)
		{
			UpdateTargeting();
		}
		else if (targetV3isSet)
		{
			UpdateRotation();
			UpdateShot();
		}
	}
	
	public virtual void Pause()
	{
		paused = true;
		
		if ((bullets != null) && (bullets.Parent != null))
		{
			// Pauses every Bullet found under the pool's parent transform.
			Bullet[] childBullets = bullets.Parent.GetComponentsInChildren<Bullet>();
			foreach (Bullet bullet in childBullets)
			{
				bullet.Pause();
			}
		}
		
		if (crosshair != null)
			crosshair.Pause();
	}
	
	public virtual void Unpause()
	{
		paused = false;
		
		if ((bullets != null) && (bullets.Parent != null))
		{
			Bullet[] childBullets = bullets.Parent.GetComponentsInChildren<Bullet>();
			foreach (Bullet bullet in childBullets)
			{
				bullet.Unpause();
			}
		}
		
		if (crosshair != null)
			crosshair.Unpause();
	}
	
	public virtual void SetSpriteManagerForBullets(SpriteManager manager)
	{
		spriteManagerForBullets = manager;
	}
	
	public virtual void SetSpriteManager(SpriteManager manager)
	{
		SMUtils.SetManager(GetComponent<PackedSprite>(),manager);
		
		if (barrel != null)
			SMUtils.SetManager(barrel,manager);
		
		// Bullets spawned after this call use the new manager as well.
		SetSpriteManagerForBullets(manager);
		
	}
	
	/// <summary>
	/// Empty here; subclasses provide automatic firing.
	/// </summary>
	public virtual void AutoShoot()
	{}
	
	public virtual void SetTarget(Transform newTarget)
	{
		target = newTarget;
		// targetUnit is null when the transform has no BaseUnit.
		targetUnit = newTarget.GetComponent<BaseUnit>();
		targetV3 = newTarget.position;
		targetV3isSet = true;
		_SetTarget(targetV3);
	}
	
	public virtual void SetTarget(Vector3 newTarget)
	{
		target = null;
		targetUnit = null;
		targetV3 = newTarget;
		targetV3isSet = true;
		_SetTarget(targetV3);
	}
	
	public virtual void _SetTarget(Vector3 v3)
	{
		// Works in the 2D plane: Vector3.Angle gives an unsigned 0 to 180 angle from up, negated
		// for targets to the right. E.g. a target level and to the right gives 90, negated to -90,
		// turning the turret clockwise.
		Vector3 t = v3 - bunkerBase.position;
		t.z = 0;
		t.Normalize();
	
		targetAngle = Vector3.Angle(Vector3.up, t);
		if (v3.x > bunkerBase.position.x)
			targetAngle = -targetAngle;
	
		// The sweep starts from the current angle, so retargeting mid-sweep has no jump.
		startAngle = currentAngle;
		targetTime = 0;
	
		targeting = true;
	}
	
	public virtual void Shoot()
	{
		Shoot(true);
	}
	
	public virtual void Shoot(bool withBullet)
	{
		if (withBullet)
			SpawnBullet();
		
		if (barrelTransform != null)
			barrelTransform.Translate(recoilDirection * (recoilAmount-currentRecoil),Space.World);
		
		recoilTime = 0;
		currentRecoil = recoilAmount;
	
		if (shots != null)
			shots.Obtain().Play();
	}
	
	public virtual void SpawnBullet()
	{
		// Requires the pool, which exists only if bulletPrefab was set at Start.
		Bullet bullet = bullets.Obtain();
		bullet.SetGun(this);
		SMUtils.SetManager(bullet.sprite,spriteManagerForBullets);
		
		Vector3 pos = flash.position;
		pos.z = 0;
		
		if (barrel != null)
			bullet.SetOriginAndRot(pos, Quaternion.identity);
		else
		{
			pos = bunkerBase.position;
			bullet.SetOriginAndRot(pos, Quaternion.identity);
		}
			
		// Rotates the bullet about the base by the turret angle plus up to half a degree of random
		// spread; without a barrel it then moves 30 units along its rotated local up.
		bullet.transform.RotateAround(
			bunkerBase.position,Vector3.forward,currentAngle+UnityEngine.Random.Range(-0.5f,0.5f));
		
		if (barrel == null)
			bullet.transform.Translate(0, 30, 0);
		
		if (target != null)
			bullet.SetTarget(target);
		else
			bullet.SetTarget(targetV3);
		
		SoundManager.PlaySound(fireSound, UnityEngine.Random.Range(0.8f,1.2f));
	}
	
	public virtual void SpawnBulletHit(Vector3 pos)
	{
		Bullet bullet = bullets.Obtain();
		// A pooled bullet is taken only to reach its hit prefab and is deactivated again; the
		// effect is a new instance each call.
		ParticleSystem ps = Instantiate(bullet.bulletHitPrefab) as ParticleSystem;
		ps.gameObject.layer = gameObject.layer;
		bullet.Deactivate();
		ps.transform.position = pos;
		ps.Play();
	}
	
	protected virtual void UpdateShot()
	{
		if (nextShotIn <= 0)
		{
			// Resetting rather than adding drops any overshoot, so shots are never closer than
			// shotFreq.
			nextShotIn = shotFreq;
			
			Shoot();
		}
		else
		{
			recoilTime += Time.deltaTime;
			// Recoil decays linearly to zero over one interval, and the barrel moves by the change
			// since last frame; e.g. recoilAmount -10, shotFreq 0.3, recoilTime 0.15 gives -5.
			float currRec = Mathf.Lerp(recoilAmount, 0, recoilTime/shotFreq);
			if (barrelTransform!=null)
				barrelTransform.Translate(recoilDirection * (currRec-currentRecoil),Space.World);
			currentRecoil = currRec;
		}
	}
	
	protected virtual void UpdateTargeting()
	{
		targetTime += Time.deltaTime;
		
		prevAngle = currentAngle;
		
		// When time runs out the turret snaps exactly to targetAngle, and Update switches to
		// tracking.
		if (targetTime > Crosshair.targetingTime)
		{
			targeting = false;
			transform.RotateAround(bunkerBase.position,Vector3.forward,targetAngle-currentAngle);
			currentAngle = targetAngle;
		}
		else
		{
			float newAngle = Mathf.Lerp(startAngle, targetAngle, targetTime/Crosshair.targetingTime);
			// Rotating by the difference keeps the transform and currentAngle in step.
			transform.RotateAround(bunkerBase.position,Vector3.forward,newAngle-currentAngle);
			currentAngle = newAngle;
		}
	}
	
	protected virtual void UpdateRotation()
	{
		// A transform target is followed as it moves; a position target stays fixed.
		if (target != null)
			targetV3 = target.position;
		
		Vector3 t = targetV3 - bunkerBase.position;

		t.z = 0;
		t.Normalize();
	
		targetAngle = Vector3.Angle(Vector3.up, t);
		if (targetV3.x > bunkerBase.position.x)
			targetAngle = -targetAngle;

		// Tracking snaps straight to the angle each frame with no smoothing.
		transform.RotateAround(bunkerBase.position,Vector3.forward,targetAngle-currentAngle);
		currentAngle = targetAngle;
	}
	
	public virtual void ClearTarget()
	{
		targeting = false;
		target = null;
		targetUnit = null;
		targetV3isSet = false;
		
		if (barrelTransform != null)
			barrelTransform.Translate(recoilDirection * (-currentRecoil), Space.World);
		currentRecoil = 0;
	}
	
	/// <summary>
	/// Throws when no item is assigned.
	/// </summary>
	public string ItemId { get { return item.id; } }
	public ShopItem Item { get { return item; } }
	
	public virtual void SetItemParams(ShopItem it = null)
	{
		// A null result leaves the inspector values for damage, rate and radius.
		if (it == null)
			it = PlayerInfo.GetItem(slot);
		
		item = it;
		
		if (item != null)
		{
			itemLevel = PlayerInfo.GetItemLevel(item.id, slot);
			// Negative levels count as level 0.
			if (itemLevel < 0) itemLevel = 0;

			//switch item params based on player
			damageInfantry = item.DamageInfAtLevel(itemLevel);
			damageVehicle = item.DamageVehAtLevel(itemLevel);
			shotFreq = item.FireRateAtLevel(itemLevel);
			dmgRadius = item.DamageAreaAtLevel(itemLevel);
		}
	}
	
	public virtual void InitSounds()
	{
		// Slots other than the three machine guns keep their existing sounds.
		if (slot == SlotEnum.MACHINE_GUN_L)
		{
			fireSound = "hmg_l";
			hitSound = null;
		}
		else
		if (slot == SlotEnum.MACHINE_GUN_C)
		{
			fireSound = "hmg_c";
			hitSound = null;
		}
		else
		if (slot == SlotEnum.MACHINE_GUN_R)
		{
			fireSound = "hmg_r";
			hitSound = null;
		}
		
		if (item != null)
		{
			// Overrides the slot sound and replaces bulletPrefab, which must happen before
			// InitBullets.
			if (item.id.StartsWith("anti_vehicle_gun"))
			{
				fireSound = "rocket_fire";
				hitSound = null;
				bulletPrefab = WeaponPrefabs.Get("bullet_vehicle").GetComponent<Bullet>();
			}
		}
	}
	
	public virtual bool CanAutoShoot { get { return nextShotIn <= 0; } }
}
