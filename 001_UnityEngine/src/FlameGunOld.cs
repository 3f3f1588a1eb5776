/*
 * Drives a flamethrower turret. AutoShoot refills ammo, lights the flames and enables a fan of
 * trigger colliders. Each Shoot(bool) spends one ammo and moves the aim target along a
 * side-to-side sweep, and running out calls StopShoot, which starts the reload and disables the
 * colliders 0.9 seconds later. Collide and Uncollide keep burningQueue in step with units touching
 * the colliders, and Update hurts each queued unit every hurtTime seconds using a per-unit timer
 * in burningUnits. While aiming, DelayColliders bends the colliders behind the turn so the flame
 * lags the barrel, and sum records that bend so ResetColliderRotations can undo it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlameGunOld : Gun 
{
	public ParticleSystem flames;
	public Collider[] colliders;
	public float[] colliderWidths;
	public Transform collidersHolder;
	private Transform[] colliderTransforms;
	private Quaternion[] baseColliderRotations;
	/// <summary>
	/// Units currently inside a collider, so they are hurt each hurtTime. Dead units are moved to
	/// toRemoveFromQueue first, because removing from this list inside its own foreach would throw.
	/// </summary>
	public List<BaseUnit> burningQueue = new List<BaseUnit>();
	public List<BaseUnit> toRemoveFromQueue = new List<BaseUnit>();
	public float hurtTime = 0.2f;
	public float shotSpeed = 0.1f;
	Vector3 tgt = new Vector3();

	/// <summary>
	/// Seconds each burning unit has accumulated since its last hit. A missing entry counts as 0.
	/// </summary>
	Dictionary<BaseUnit, float> burningUnits = new Dictionary<BaseUnit, float>();

	/// <summary>
	/// Total angle applied to collider 0 by DelayColliders. Collider i was turned (i + 1) times as
	/// far, so ResetColliderRotations scales it back the same way.
	/// </summary>
	float sum = 0f;
	float disableCollidersTime = 0f;
	bool disableColliders = false;
	bool isReloading = false;
	bool shouldPlayFlames = false;
	bool ammoChanged = false;

	private int ammo;
	private int maxAmmo;
	private float progress;

	public BaseUnit[] burningUnitsArr;
	public string status;
	public bool debug = false;

	bool shouldDelayColliders = true;
	int fakeAmmo = 3;
	/// <summary>
	/// Seconds since the colliders started growing. DisableColliders sets it to 999 so the growth
	/// step stops scaling.
	/// </summary>
	float growTime = 0f;
	float maxGrowTime = 0.5f;

	protected override void Start()
	{
		base.Start();
		flames.Stop();

		colliderTransforms = new Transform[colliders.Length];
		baseColliderRotations = new Quaternion[colliders.Length];
		// Overwrites any inspector values with each collider's full x scale, which the growth step
		// in Update scales up from zero.
		colliderWidths = new float[colliders.Length];
		int j = 0;
		foreach (Collider c in colliders)
		{
			c.enabled = false;
			colliderTransforms[j] = c.transform;
			colliderWidths[j] = c.transform.localScale.x;
			baseColliderRotations[j] = new Quaternion(0, 0, 0, 0);
			Quaternion q = colliderTransforms[j].localRotation;
			baseColliderRotations[j].Set(q.x, q.y, q.z, q.w);
			j++;
		}

		// Snaps the turret to its resting aim before any burst.
		SetDefaultTarget();
	}

	protected override void Update()
	{
		base.Update();

		if (paused)
		{
			return;
		}

		// The flame widens over maxGrowTime. For example, 0.25 s after AutoShoot each collider is
		// at half its stored width.
		growTime += Time.deltaTime;
		if (growTime < maxGrowTime)
		{
			float v = growTime / maxGrowTime;
			for (int i = 0; i < colliders.Length; i++)
			{
				Vector3 s = colliderTransforms[i].localScale;
				s.x = v * colliderWidths[i];
				colliderTransforms[i].localScale = s;
			}
		}

		foreach (BaseUnit unit in burningQueue)
		{
			float t = 0;
			// TryGetValue leaves t at 0 for a unit seen for the first time.
			burningUnits.TryGetValue(unit, out t);
			t += Time.deltaTime;

			// With hurtTime 0.2 at 60 fps, 12 frames give exactly 0.2, which is not greater, so
			// the hit lands on the 13th frame and the timer restarts.
			if (t > hurtTime)
			{
				t = 0;
				if (unit.Type == UnitTypeEnum.Infantry)
				{
					unit.Hit(damageInfantry, this, null);
				}
				else
				{
					unit.Hit(damageVehicle, this, null);
				}
				if (unit.dead)
				{
					burningUnits.Remove(unit);
					toRemoveFromQueue.Add(unit);
				}
			}
			burningUnits[unit] = t;
		}

		foreach (BaseUnit unit in toRemoveFromQueue)
		{
			burningQueue.Remove(unit);
		}
		toRemoveFromQueue.Clear();

		if (debug)
		{
			burningUnitsArr = burningQueue.ToArray();
			status = string.Empty;
			foreach (BaseUnit unit in burningUnits.Keys)
			{
				status += burningUnits[unit].ToString("0.00") + "(" + unit.Life + "), ";
			}
		}

		if (targeting && shouldDelayColliders)
		{
			DelayColliders(currentAngle - prevAngle);
		}

		if (disableColliders)
		{
			disableCollidersTime -= Time.deltaTime;
			if (disableCollidersTime < 0)
			{
				DisableColliders();
			}
		}

		if (isReloading)
		{
			// Starts at 1 because StopShoot sets nextShotIn to shotFreq. It hides the reload bar
			// once it drops below 0.
			float p = nextShotIn / shotFreq;
			if (p < 0)
			{
				if (reloading != null)
				{
					reloading.HideReloading();
				}
				isReloading = false;
			}
			else
			{
				if (reloading != null)
				{
					reloading.SetProgress(p);
				}
			}
		}
	}

	//called while targeting
	public void DelayColliders(float angleDelta)
	{
		for (int i = 0; i < colliderTransforms.Length; i++)
		{
			if (progress < 1.9f && progress > 0.2f)
			{
				float localAngle = angleDelta;
				if (progress >= 0.99f && progress <= 1.2f)
				{
					colliderTransforms[i].RotateAround(transform.position, Vector3.forward, 0.75f * localAngle * (i + 1));
					if (i == 0)
					{
						sum += 0.75f * localAngle;
					}
				}
				if (progress < 0.9f)
				{
					localAngle *= 1.5f;
				}

				colliderTransforms[i].RotateAround(transform.position, Vector3.forward, -0.5f * localAngle * (i + 1));
				if (i == 0)
				{
					sum += -0.5f * localAngle;
				}
			}
		}
	}

	/// <summary>
	/// Must run before sum is reused, because each turn was made around transform.position.
	/// </summary>
	public void ResetColliderRotations()
	{
		for (int i = 0; i < colliderTransforms.Length; i++)
		{
			colliderTransforms[i].RotateAround(transform.position, Vector3.forward, -sum * (i + 1));
		}
		sum = 0;
	}

	public void DisableColliders()
	{
		foreach (Collider c in colliders)
		{
			c.enabled = false;
		}
		burningUnits.Clear();
		burningQueue.Clear();
		disableColliders = false;
		// Stops the width growth in Update from rescaling disabled colliders.
		growTime = 999f;
	}

	public override void AutoShoot()
	{
		nextShotIn = 0;
		fakeAmmo = 3;
		shouldDelayColliders = true;
		ammoChanged = false;
		// Full ammo gives progress 2, so the first target is at -sign * Width / 3.
		ammo = maxAmmo;
		SetNextTarget();
		flames.Play();
		burningUnits.Clear();
		burningQueue.Clear();
		int i = 0;
		foreach (Collider c in colliders)
		{
			c.enabled = true;
			Vector3 s = colliderTransforms[i].localScale;
			s.x = 0;
			colliderTransforms[i].localScale = s;
			i++;
		}
		growTime = 0f;
		// Undoes the lag left over from the previous burst before the new sweep starts.
		ResetColliderRotations();

		SoundManager.PlaySound("flame_gun_1");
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
			// Mathf.Lerp clamps its t, so recoil falls from recoilAmount to 0 over shotFreq and
			// then stays at 0. Translating by the change from currentRecoil keeps the barrel's
			// total offset equal to recoil.
			float recoil = Mathf.Lerp(recoilAmount, 0, recoilTime / shotFreq);
			
			if (barrelTransform != null)
			{
				barrelTransform.Translate(recoilDirection * (recoil - currentRecoil), Space.Self);
			}

			currentRecoil = recoil;
		}
	}

	public void Collide(BaseUnit unit)
	{
		// Units with a parent are skipped, as are nulls. The Contains check keeps each unit in the
		// queue at most once.
		if (unit == null || unit.parent != null)
		{
			return;
		}
		if (!burningQueue.Contains(unit))
		{
			burningQueue.Add(unit);
		}
	}

	public void Uncollide(BaseUnit unit)
	{
		if (unit == null || unit.parent != null)
		{
			return;
		}
		if (burningQueue.Contains(unit))
		{
			burningQueue.Remove(unit);
		}
	}

	public override void Shoot(bool withBullet)
	{
		ammo -= 1;
		// With maxAmmo 20, targets are set at ammo 19 down to 0. The shot that takes ammo to -1
		// ends the burst instead.
		if (ammo < 0)
		{
			StopShoot();
		}
		else
		{
			SetNextTarget();
			nextShotIn = shotSpeed;
		}
	}

	public void StopShoot()
	{
		ClearTarget();
		nextShotIn = shotFreq;
		flames.Stop();
		disableColliders = true;
		disableCollidersTime = 0.9f;
		isReloading = true;

		if (reloading != null)
		{
			reloading.ShowReloading();
		}
	}

	public void SetDefaultTarget()
	{
		tgt = transform.position;
		int sign = (int)Mathf.Sign(tgt.x);
		// p is fixed at 2, so the else branch runs with t = 1 and the default aim is -sign * Width
		// / 3. A turret at x 0 or more gets sign 1.
		float p = 2f;
		if (p <= 1f)
		{
			tgt.x = Mathf.Lerp(-sign * ScreenInfo.Width / 3f, sign * ScreenInfo.Width / 3f, p);
		}
		else
		{
			tgt.x = Mathf.Lerp(sign * ScreenInfo.Width / 3f, -sign * ScreenInfo.Width / 3f, p - 1);
		}
		tgt.y = 0;

		SetTarget(tgt);
		targeting = false;

		// Applies the whole turn at once around bunkerBase and then records it as reached.
		transform.RotateAround(bunkerBase.position, Vector3.forward, targetAngle - currentAngle);
		ClearTarget();
		currentAngle = targetAngle;
	}

	public void SetNextTarget()
	{
		tgt = transform.position;
		int sign = (int)Mathf.Sign(tgt.x);
		// Progress runs from 2 at full ammo down to 0. Above 1 the target moves from -sign*Width/3
		// to sign*Width/3, below 1 it moves back. With maxAmmo 20 and ammo 15, progress is 1.5
		// and the target x is 0.
		progress = ammo * 2f / maxAmmo;

		if (progress <= 1f)
		{
			tgt.x = Mathf.Lerp(-sign * ScreenInfo.Width / 3f, sign * ScreenInfo.Width / 3f, progress);
		}
		else
		{
			tgt.x = Mathf.Lerp(sign * ScreenInfo.Width / 3f, -sign * ScreenInfo.Width / 3f, progress - 1);
		}

		tgt.y = 0;

		SetTarget(tgt);
	}

	public void SetNextTarget_()
	{
		tgt = transform.position;
		int sign = (int)Mathf.Sign(tgt.x);
		// Remembers the previous progress so that crossing below 1, where the sweep reverses,
		// resets the collider lag exactly once.
		float prev = progress;
		progress = ammo * 2f / maxAmmo;

		if (progress < 1f && prev >= 1f)
		{
			ResetColliderRotations();
		}

		if (progress <= 1f)
		{
			if (progress > 0.5f && !ammoChanged)
			{
				// Up to three times, the ammo is given back while progress is between 0.5 and 1,
				// which adds shots to the return sweep. The target below uses the progress from
				// before the increment.
				if (fakeAmmo > 0 && progress < 1f)
				{
					ammo += 1;
					fakeAmmo -= 1;
				}

				tgt.x = Mathf.Lerp(-sign * ScreenInfo.Width / 3f, sign * ScreenInfo.Width / 3f, progress);
				if (progress <= 0.4f)
				{
					ammoChanged = true;
				}
			}
			else
			{
				ResetColliderRotations();
				shouldDelayColliders = false;
				// Shifts the sweep 0.1 further along. Lerp clamps, so any progress under 0.1 aims
				// at the end point.
				tgt.x = Mathf.Lerp(-sign * ScreenInfo.Width / 3f, sign * ScreenInfo.Width / 3f, progress - 0.1f);
			}
		}
		else
		{
			tgt.x = Mathf.Lerp(sign * ScreenInfo.Width / 3f, -sign * ScreenInfo.Width / 3f, progress - 1);
		}

		tgt.y = 0;

		SetTarget(tgt);
	}

	public override void SetItemParams(ShopItem it)
	{
		base.SetItemParams(it);
		itemLevel = PlayerInfo.GetItemLevel(item.id, slot);
		maxAmmo = (int)item.ValueAtLevel(itemLevel);
		maxAmmo = 20;
		ammo = 0;
	}

	public override bool CanAutoShoot 
	{ 
		get 
		{
			// After StopShoot, ammo is -1, so a new burst waits only for the reload countdown.
			return ammo <= 0 && nextShotIn <= 0;
		}
	}

	public override void Pause()
	{
		base.Pause();
		// Only remembers to resume when flames were playing mid-burst. Unpause then plays them
		// again only in that case.
		if (flames.isPlaying && ammo > 0)
		{
			flames.Pause();
			shouldPlayFlames = true;
		}	
	}

	public override void Unpause()
	{
		base.Unpause();
		if (shouldPlayFlames)
		{
			flames.Play();
			shouldPlayFlames = false;
		}
	}

	public override void InitSounds()
	{
		// Clears the shared fire and hit sounds. AutoShoot plays flame_gun_1 itself through
		// SoundManager instead.
		fireSound = null;
		hitSound = null;
	}
}
