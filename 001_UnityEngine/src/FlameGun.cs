/*
 * A flamethrower turret fires in bursts. AutoShoot refills ammo to maxAmmo, starts the particle
 * effect and sound, and turns on a fan of colliders that widen over maxGrowTime. Each Shoot spends
 * one ammo and re-aims along a sweep from SetNextTarget; when ammo runs out, StopShoot stops the
 * flames, starts the reload and switches the colliders off 0.9 seconds later. Collide queues a
 * unit's id in burningQueue and Uncollide removes it. Update hits each queued unit every hurtTime
 * seconds, keeping a timer per id in burningUnits.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlameGun : Gun
{
	public ParticleSystem flames;
	public Collider[] colliders;
	public float[] colliderWidths;
	public Transform collidersHolder;
	
	/// <summary>
	/// Ids of units being burned. The units dictionary maps these ids to their BaseUnit so Update
	/// can hit them, and burningUnits keeps the seconds since each id was last hit.
	/// </summary>
	public List<int> burningQueue = new List<int>();
	public string[] burningUnitsArr;
	/// <summary>
	/// Dead units are collected here during Update's loop and removed afterwards, because removing
	/// from burningQueue while enumerating it would throw.
	/// </summary>
	public List<int> toRemoveFromQueue = new List<int>();
	
	public float hurtTime = 0.2f;
	public float shotSpeed = 0.1f;
	
	public string status;
	public bool debug;
	
	private int ammo;
	private int maxAmmo;
	
	private Vector3 tgt = new Vector3();
	
	private Dictionary<int, float> burningUnits = new Dictionary<int, float>();
	private Dictionary<int, BaseUnit> units = new Dictionary<int, BaseUnit>();
	
	private float progress;
	private Transform[] colliderTransforms;
	private Quaternion[] baseColliderRotations;
	/// <summary>
	/// Running rotation applied to the first collider by DelayColliders. Collider i turned i+1
	/// times as far, so ResetColliderRotations undoes it with -sum*(i+1).
	/// </summary>
	private float sum = 0;
	private float disableCollidersTime;
	private bool disableColliders;
	private bool shouldDelayColliders = true;
	private bool isReloading;
	private bool shouldPlayFlames;
	
	private int fakeAmmo = 3;
	private bool ammoChanged = false;
	
	/// <summary>
	/// Seconds since AutoShoot; colliders widen while this is below maxGrowTime, and
	/// DisableColliders sets it to 999 to stop that.
	/// </summary>
	private float growTime;
	private float maxGrowTime = 0.5f;
	
	private AudioSource sound;
	private float soundTime = 0f;


	protected override void Start()
	{
		base.Start();
		
		flames.Stop();
		
		colliderTransforms = new Transform[colliders.Length];
		baseColliderRotations = new Quaternion[colliders.Length];
		colliderWidths = new float[colliders.Length];
		
		int k = 0;
		foreach(Collider c in colliders) {
			c.enabled = false;
			colliderTransforms[k] = c.transform;
			// Full x scale of each collider, against which AutoShoot's zero width and Update's
			// growth are measured.
			colliderWidths[k] = c.transform.localScale.x;
			baseColliderRotations[k] = new Quaternion(0,0,0,0);
			Quaternion rotation = colliderTransforms[k].localRotation;
			baseColliderRotations[k].Set(rotation.x, rotation.y, rotation.z, rotation.w);
			k++;
		}
		
		SetDefaultTarget();
	}
	
	protected override void Update()
	{
		base.Update();
		
		if (paused) {
			return;	
		}
		
		growTime += Time.deltaTime;
		if (growTime < maxGrowTime) {
			// For example, growTime 0.25 with maxGrowTime 0.5 gives growth 0.5, so a collider of
			// width 4 gets x scale 2.
			float growth = growTime / maxGrowTime;
			for (int i=0;i<colliders.Length;i++) {
				Vector3 scale = colliderTransforms[i].localScale;
				scale.x = growth*colliderWidths[i];
				colliderTransforms[i].localScale = scale;
			}
		}
		
		foreach(int unit in burningQueue) {
			float hitTime = 0f;
			// A newly queued id has no entry, so hitTime starts at 0 and its first hit comes after
			// hurtTime seconds of contact.
			burningUnits.TryGetValue(unit, out hitTime);
			
			hitTime += Time.deltaTime;
			if (hitTime > hurtTime) {
				hitTime = 0f;
				BaseUnit u = units[unit];
				if (u.Type == UnitTypeEnum.Infantry) {
					u.Hit(damageInfantry, this, null);
				} else {
					u.Hit(damageVehicle, this, null);
				}
				if (u.dead) {
					burningUnits.Remove(unit);
					toRemoveFromQueue.Add(unit);
				}
			}
			burningUnits[unit] = hitTime;
		}

		
		foreach(int unit in toRemoveFromQueue) {
			burningQueue.Remove(unit);
		}
		toRemoveFromQueue.Clear();
		
		if (debug) {
			// Debug text per entry is "id:timer(life)".
			burningUnitsArr = new string[burningUnits.Count];
			int i=0;
			foreach(int k in burningUnits.Keys) {
				burningUnitsArr[i] = k.ToString()+":"+burningUnits[k].ToString("0.00")+"("+units[k].Life+"), \n";
				i++;
			}
		}
		
		
		// While the turret turns, the colliders are rotated against the angle change so the flame
		// trails behind the barrel.
		if (targeting && shouldDelayColliders) {
			float angleDelta = currentAngle - prevAngle;
			DelayColliders(angleDelta);
		}
		
		if (disableColliders) {
			disableCollidersTime -= Time.deltaTime;
			if (disableCollidersTime < 0f) {
				DisableColliders();
			}
		}
		
		if (isReloading) {
			float prog = nextShotIn / shotFreq;
			if (prog < 0f) {
				if (reloading != null) reloading.HideReloading();
				if (StateManager.CurrentState.Type() != StateManager.TUTORIAL) {  
					SoundManager.PlaySound("flame_ready",1);
				}
				isReloading = false;
			}  else {
				
				if (reloading != null) reloading.SetProgress(prog);
			}
		}
	}

	public void DelayColliders(float angleDelta)
	{
		for(int i=0;i<colliderTransforms.Length;i++) {
			// This only acts while progress (ammo*2/maxAmmo) is between 0.4 and 1.9. For example,
			// with delta 2 and progress 1.5, collider i=1 turns -0.5*2*2 = -2 degrees and sum
			// changes by -1. Between 0.99 and 1.2 a forward turn of 0.75 comes first, and below
			// 0.9 the backward turn is 1.5 times larger.
			if (progress < 1.9f && progress > 0.4f) {
				float localAngle = angleDelta;
				if (progress >= 0.99f && progress <= 1.2f) {
					colliderTransforms[i].RotateAround(transform.position, Vector3.forward, 0.75f*localAngle*(i+1));
					if (i==0) sum += 0.75f*localAngle;
				}
				if (progress<0.9f) {
					localAngle *= 1.5f;
				}
				colliderTransforms[i].RotateAround(transform.position, Vector3.forward, -0.5f*localAngle*(i+1));
				if (i==0) sum += -0.5f*localAngle;
			}
		}
	}
	
	public void ResetColliderRotations() {
		for(int i=0;i<colliderTransforms.Length;i++) {
			colliderTransforms[i].RotateAround(transform.position, Vector3.forward, -sum*(i+1));
		}
		sum = 0;
	}
	
	/// <summary>
	/// Clears all burn state. Setting growTime to 999 keeps Update's growth step from re-widening
	/// colliders that are now off.
	/// </summary>
	public void DisableColliders()
	{
		foreach(Collider c in colliders) {
			c.enabled = false;
		}
		burningUnits.Clear();
		burningQueue.Clear();
		disableColliders = false;
		growTime = 999f;
	}
	
	public override void AutoShoot()
	{
		// With nextShotIn at 0, UpdateShot calls Shoot on its next pass. With ammo at maxAmmo,
		// progress starts at 2.
		nextShotIn = 0;
		fakeAmmo = 3;
		shouldDelayColliders = true;
		ammoChanged = false;
		ammo = maxAmmo;
		SetNextTarget();
		flames.Play();
		burningUnits.Clear();
		burningQueue.Clear();
		int k=0;
		foreach(Collider c in colliders) {
			c.enabled = true;
			Vector3 scale = colliderTransforms[k].localScale;
			// Width starts at zero and grows back over maxGrowTime.
			scale.x = 0f;
			colliderTransforms[k].localScale = scale;
			k++;
		}
		
		growTime = 0f;
		
		// Removes any lag rotation left from the previous burst.
		ResetColliderRotations();
		
		// The previous source is freed before a new one plays, and LastAudioSource is read right
		// after PlaySoundDontFree so it refers to this flame sound.
		if (sound != null) {
			SoundManager.FreeSound(sound);
		}
		SoundManager.PlaySoundDontFree("flame_gun_1",1);
		sound = SoundManager.LastAudioSource;
		
	}
	
	protected override void UpdateShot()
	{
		if (nextShotIn <= 0)
		{
			Shoot();			
		}
		else
		{
			recoilTime += Time.deltaTime;
			// Recoil eases from recoilAmount to 0 over shotFreq. The barrel moves by the change
			// from currentRecoil, so each frame's step is incremental.
			float newRecoil = Mathf.Lerp(recoilAmount, 0, recoilTime / shotFreq);
			if (barrelTransform != null)
			{
				barrelTransform.Translate(recoilDirection * (newRecoil - currentRecoil), Space.Self);
			}
			currentRecoil = newRecoil;
		}
	}
	
	public void Collide(BaseUnit unit)
	{
		// Units with a parent are ignored, and each id is queued once.
		if (unit==null || unit.parent != null) return;
		if (!burningQueue.Contains(unit.id)) {
			burningQueue.Add(unit.id);
			units[unit.id] = unit;
		}
	}
	
	public void Uncollide(BaseUnit unit)
	{
		if (unit==null || unit.parent != null) return;
		if (burningQueue.Contains(unit.id)) {
			burningQueue.Remove(unit.id);
		}
	}



	public override void Shoot(bool withBullet)
	{
		// Decrementing before the check means that with maxAmmo 20 there are 20 re-aims shotSpeed
		// apart, and the 21st call stops the burst; withBullet is not read.
		ammo --;
		if (ammo < 0) {
			StopShoot();
			return;
		}
		
		SetNextTarget();
		nextShotIn = shotSpeed;
	}
	

	public void StopShoot() {
		ClearTarget();
		// Update reports nextShotIn/shotFreq as reload progress and ends the reload once that
		// drops below zero.
		nextShotIn = shotFreq;
		flames.Stop();
		disableColliders = true;
		// The colliders keep burning for 0.9 seconds after the flames stop.
		disableCollidersTime = 0.9f;
		isReloading = true;
		if (reloading != null) reloading.ShowReloading();
		
		
		units.Clear();
		burningQueue.Clear();
		burningUnits.Clear();
		toRemoveFromQueue.Clear();
	}
	
	public void StopSound() {
		if (sound != null) {
			sound.Stop();
		}
	}
	
	public void SetDefaultTarget()
	{	
		tgt = transform.position;		
		// Mathf.Sign gives 1 for x of 0 or more, so a turret at x=0 counts as the right side.
		float myphase = Mathf.Sign(tgt.x);  
		float phase_ = 2;
		if (phase_ <= 1)
		{
			tgt.x = Mathf.Lerp(-myphase * ScreenInfo.Width / 3, myphase * ScreenInfo.Width / 3, phase_);
		}
		else {
			// With phase_ at 2, Lerp gets t=1, so the target is -myphase*Width/3: the opposite
			// third of the screen.
			tgt.x = Mathf.Lerp(myphase * ScreenInfo.Width / 3, -myphase * ScreenInfo.Width / 3, phase_ - 1);
		}
		tgt.y = 0;
		SetTarget(tgt);
		targeting = false;
		// Snaps the turret straight to the target angle instead of turning over time.
		transform.RotateAround(bunkerBase.position, Vector3.forward, targetAngle - currentAngle);
		ClearTarget();
		currentAngle = targetAngle;
	}

	
	public void SetNextTarget()
	{	
		tgt = transform.position;		
		float myphase = Mathf.Sign(tgt.x);  
		
		// progress runs from 2 down to 0 as ammo drains; with maxAmmo 20 and ammo 15 it is 1.5, so
		// the sweep is in its first half, going from -Width/3 toward Width/2 on this side.
		progress = ammo*2f/maxAmmo;
		
		
		
		// The two branches meet at Width/2 when progress is 1, so the sweep turns back at half
		// ammo and ends at -Width/3, where it began.
		if (progress <= 1)
		{
			tgt.x = Mathf.Lerp(-myphase * ScreenInfo.Width / 3, myphase * ScreenInfo.Width / 2, progress);
		}
		else {
			tgt.x = Mathf.Lerp(myphase * ScreenInfo.Width / 2, -myphase * ScreenInfo.Width / 3, progress - 1);
		}
		tgt.y = 0;
		SetTarget(tgt);
	}
	
	
	public void SetNextTarget_()
	{	
		tgt = transform.position;		
		float myphase = Mathf.Sign(tgt.x);  
		
		float temp = progress;
		
		progress = ammo*2f/maxAmmo;
		
		// Lag rotations are reset once progress falls through 1. While progress is between 0.5 and
		// 1, up to fakeAmmo (3) shots are handed back to hold the sweep there longer.
		if (progress < 1f && temp >= 1f) {
			ResetColliderRotations();
		}
		
		if (progress <= 1)
		{
			if (progress > 0.5f && !ammoChanged) {
				
				if (fakeAmmo > 0 && progress < 1f) {
					ammo++;
					fakeAmmo--;
				}
				
				tgt.x = Mathf.Lerp(-myphase * ScreenInfo.Width / 3, myphase * ScreenInfo.Width / 3, progress);
				if (progress <= 0.4f) {
					ammoChanged = true;
				}
				
			} else {
				ResetColliderRotations();
				shouldDelayColliders = false;
				tgt.x = Mathf.Lerp(-myphase * ScreenInfo.Width / 3, myphase * ScreenInfo.Width / 3, (progress-0.1f));
			}
		}
		else {
			tgt.x = Mathf.Lerp(myphase * ScreenInfo.Width / 3, -myphase * ScreenInfo.Width / 3, progress - 1);
		}
		tgt.y = 0;
		SetTarget(tgt);
	}
	
	public override bool CanAutoShoot
	{
		get {
			// True only once the burst's ammo is spent and the reload timer has run out.
			return (ammo <= 0) && nextShotIn <= 0;
		}
	}
	
	public override void SetItemParams(ShopItem it)
	{
		base.SetItemParams(it);

		if (item == null)
		{
			return;
		}

		itemLevel = PlayerInfo.GetItemLevel (item.id, slot);
		if (itemLevel < 0) {
			itemLevel = 0;
		}
		
		maxAmmo = (int)item.ValueAtLevel(itemLevel);
		
		maxAmmo = 20;
		
		// Starting at zero ammo lets CanAutoShoot hold before the first burst.
		ammo = 0;
	}
	
	public override void Pause()
	{
		base.Pause();
		// Flames are paused only mid-burst, and shouldPlayFlames records that Unpause must restart
		// them.
		if (flames.isPlaying && ammo > 0) {
			flames.Pause();
			shouldPlayFlames = true;
		}
		
		if (sound != null) {
			soundTime = sound.time;
			sound.Pause();
		}
	}

	public override void Unpause()
	{
		base.Unpause();
		if (shouldPlayFlames) {
			flames.Play();
			shouldPlayFlames = false;
			if (sound != null) {
				sound.Play();
				// The saved time is set after Play so the sound resumes where Pause left it.
				sound.time = soundTime;
			}
		}
	}
	
	public override void InitSounds() {
		// The base fire and hit sounds are cleared; the flame sound is played through SoundManager
		// in AutoShoot.
		fireSound = null;
		hitSound = null;
	}
}
