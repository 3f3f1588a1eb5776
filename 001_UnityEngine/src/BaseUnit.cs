/*
 * Drives one enemy unit from spawn to removal: Start builds its particle effects and behaviour
 * object from the prototype found by typeName, and Update forwards each frame to that activity
 * unless the unit belongs to a parent group. Damage arrives through Hit or HitWithDelay; it turns
 * on smoke and then fire as life drops, and Die at zero or below. Death runs in stages across
 * frames: Die sets a short countdown, Update then calls DeathAnim, the animation's completion
 * callback starts an alpha fade, and the faded unit is deactivated. Reset puts a deactivated unit
 * back to full life at the top of the screen so it can be reused. Pause and Unpause freeze and
 * resume the sprite, any group members and the running effects.
 */
using UnityEngine;

public class BaseUnit : MonoBehaviour
{
#region inspector fields

	/// <summary>
	/// Shared by every unit; Awake finds it once by the object name "UnitsSM" and later units reuse
	/// it.
	/// </summary>
	public static SpriteManager spriteManager;

	public string[] animMove;
	public string[] animShoot;
	public string[] animDeath;
	
	public bool dead = false;
	public Vector3 moveVector;
	
	public PackedSprite sprite;
	
	public float minScale = 0.8f;
	public float maxScale = 1.2f;

	public ParticleSystem deathEffectPrefab;
	public ParticleSystem smokeEffectPrefab;
	public ParticleSystem fireEffectPrefab;
	public ParticleSystem dustEffectPrefab;
	
	public BaseUnit parent;

	public UnitNameEnum typeName;
	public UnitType prototype;

	public BaseUnitActivity activity;

	public bool isGroup = false;
	public bool isSpawning;
	
	public int id = -1;
	
	public UnitExploder unitExploder;
	
	public string currentAnim;
	public bool debugActivity = false;

#endregion
	
	/// <summary>
	/// Scratch vectors reused across calls so per-frame code builds no new structs.
	/// </summary>
	protected Vector2 tmpVec = new Vector2();
	protected Vector3 tmpVec3 = new Vector3();
	
	/// <summary>
	/// Seconds the post-death alpha fade lasts.
	/// </summary>
	protected float fadeAfterDeathTime = 5;	
	
	protected Color startCol = new Color(); 
	protected Color targetCol = new Color();
	protected Color tmpCol = new Color();
	/// <summary>
	/// Negative values mean nothing is pending: no delayed hit, and no queued death animation for
	/// deathAnimIn.
	/// </summary>
	protected float delayedDamageTime = -1;
	protected float deathAnimIn = -1;
	/// <summary>
	/// Negative means no per-unit override, so the medal properties fall back to the prototype's
	/// values.
	/// </summary>
	protected int goldMedalChance = -1;
	protected int silverMedalChance = -1;
	protected int bronzeMedalChance = -1;
	
	protected Vector2 explodeVector = new Vector2();
	protected float explodeTime = -1;
	
	public static Color burntColor = new Color(0.2f, 0.2f, 0.2f, 1);
	
	public Transform trans;
	protected Vector3 baseScale;
	protected float baseW;
	protected float baseH;
	
	protected int life;
	protected float speed;
	protected float nextShotIn;
	protected float fadingTime;
	
	protected bool deathAnimStarted;
	protected bool fadingAfterDeath = false;

	protected ParticleSystem deathEffect;
	protected ParticleSystem smokeEffect;	
	protected ParticleSystem fireEffect;
	protected ParticleSystem dustEffect;
	
	protected bool smokeActive = false;
	protected bool fireActive = false;
	
	protected bool delayedHit;
	protected int delayedDamage;
	
	protected bool paused = false;
	
	protected float explodeRotation, explodeLength;
	
	protected bool smokeEnabled, fireEnabled, dustEnabled;
	
	/// <summary>
	/// Starts at 0, so the first qualifying hit on a vehicle drops it to -1 and plays a ricochet at
	/// once.
	/// </summary>
	protected int hitsToNextRicochet;

	/// <summary>
	/// Runs before Start, so the shared sprite manager is set before any unit's Start uses it.
	/// </summary>
	void Awake() {
		if(BaseUnit.spriteManager == null) {
			BaseUnit.spriteManager = GameObject.Find("UnitsSM").GetComponent<SpriteManager>();			
		}
	}
	
	protected virtual void Start() {
		// Start needs a PackedSprite on the object, because sprite.width is read below without a
		// null check.
		trans = transform;
					
		sprite = GetComponent<PackedSprite>();
		if(sprite != null) {
			startCol = sprite.color;
		}
		
		if(deathEffectPrefab != null) {
			deathEffect = (ParticleSystem)Instantiate(deathEffectPrefab);
			deathEffect.Stop();
		}
		
		if(dustEffectPrefab != null) {
			// Each effect is parented to the unit so it follows it, then shifted on z: dust by
			// +40, smoke and fire by -40.
			dustEffect = (ParticleSystem)Instantiate(dustEffectPrefab);
			dustEffect.transform.position = transform.position;
			dustEffect.transform.parent = transform;
			tmpVec3 = dustEffect.transform.position;
			tmpVec3.z	+= 40;
			dustEffect.transform.position = tmpVec3;
			dustEffect.Stop();	
		}
		
		if(smokeEffectPrefab != null) {
			smokeEffect = (ParticleSystem)Instantiate(smokeEffectPrefab);
			smokeEffect.transform.position = transform.position;
			smokeEffect.transform.parent = transform;
			tmpVec3 = smokeEffect.transform.position;
			tmpVec3.z	-= 40;
			smokeEffect.transform.position = tmpVec3;
			smokeEffect.Stop();		
		}

		if(fireEffectPrefab != null) {
			fireEffect = (ParticleSystem)Instantiate(fireEffectPrefab);
			fireEffect.transform.position = transform.position;
			fireEffect.transform.parent = transform;
			tmpVec3 = fireEffect.transform.position;
			tmpVec3.z	-= 40;
			fireEffect.transform.position = tmpVec3;
			fireEffect.Stop();		
		}
		
		if(unitExploder == null) {
			unitExploder = GetComponent<UnitExploder>();	
		}
		
		if(parent == null) {
			collider.enabled = true;
		}
				
		baseScale = transform.localScale;
		baseW = sprite.width;
		baseH = sprite.height;
		
		// The prototype has to be set before InitActivity, which picks the activity class from
		// prototype.activity.
		prototype = UnitFactory.types[typeName];
		
		if(unitExploder != null) {
			unitExploder.SetParams();
		}
		
		if(activity == null) {
			InitActivity();
		}
	}
	
	/// <summary>
	/// A unit that already has an activity only resets it, and only when it has no parent group.
	/// Otherwise a new activity is built from the prototype; an enum value with no case leaves
	/// activity null.
	/// </summary>
	public virtual void InitActivity() {
		if(activity != null) {
			if(parent == null) {
				activity.Reset();
			}
			return;
		}
		
		switch(prototype.activity)
		{
		case UnitActivityEnum.Moving:
			activity = new MovingActivity(this);
			break;

		case UnitActivityEnum.Shooting:
			activity = new ShootingActivity(this);
			break;

		case UnitActivityEnum.MovingAndShooting:
			activity = new MovingAndShootingActivity(this);
			break;

		case UnitActivityEnum.Kamikaze:
			activity = new KamikazeActivity(this);
			break;

		case UnitActivityEnum.Truck:
			activity = new TruckActivity(this);
			break;
		}
	}
			
	protected virtual void Update() {
		// A dead group member stays paused until the group drops it. Contains works through the
		// id-based Equals below, so this waits for RemoveMember to take the unit out.
		if(paused) {
			if(dead && parent != null) {
				UnitGroup group = parent as UnitGroup;
				if(!group.members.Contains(this)) {
					Unpause();
				}
			}
			return;
		}
			
		if(fadingAfterDeath == true) {
			fadingTime += Time.deltaTime;
			// Linear blend from startCol to targetCol: after 2.5 s of the 5 s fade, t = 0.5 and
			// alpha is halfway to 0. Past t = 1 the whole object is deactivated.
			float t = fadingTime/fadeAfterDeathTime;
			if(t > 1) {
				fadingAfterDeath = false;	
				SetActive(false);
			}
			else {
				tmpCol.r = startCol.r*(1-t) + targetCol.r*t;
				tmpCol.g = startCol.g*(1-t) + targetCol.g*t;
				tmpCol.b = startCol.b*(1-t) + targetCol.b*t;
				tmpCol.a = startCol.a*(1-t) + targetCol.a*t;
				sprite.SetColor(tmpCol);
			}
			return;
		}
			
		// Die sets this to 0.01, so the death animation starts a frame or so after death instead
		// of inside Die.
		if(deathAnimIn > 0) {
			deathAnimIn -= Time.deltaTime;
			
			if(deathAnimIn <= 0) {
				DeathAnim();
			}
		}
		
		else if(dead && deathAnimStarted) {
			DeathAnim();
		}
		
		if(dead == true) {
			return;
		}
		
		// Members of a group are driven by their parent, so only standalone units tick their own
		// activity.
		if(parent == null) {
			activity.Update();
		}
		
		if(activity.isMoving && dustEffect != null && !dustEffect.isPlaying)
		{
			dustEffect.Play();
		}
		else if(!activity.isMoving && dustEffect != null && dustEffect.isPlaying)
		{
			dustEffect.Stop();
		}
		
		if(delayedHit) {
			delayedDamageTime -= Time.deltaTime;
			if(delayedDamageTime <= 0) {
				// Hit clears delayedHit, so the delayed damage lands once.
				Hit(delayedDamage, null, null);
			}
		}
	}
	
	/// <summary>
	/// Maps screen y to a draw layer: the top edge gives 0 and the bottom edge 999. With a screen
	/// height of 800, y = 0 gives 0.5 and layer 499, so lower units draw over higher ones.
	/// </summary>
	public virtual void UpdateScale() {
		float deltaScale = Mathf.InverseLerp(ScreenInfo.Height/2, -ScreenInfo.Height/2, transform.position.y);
		deltaScale	= Mathf.Clamp(deltaScale, 0, 1);
		if(sprite.managed) {
			sprite.DrawLayer = (int)(deltaScale*999);
		}
	}

	public virtual void FixSize() {
		sprite.Scale = 1;
		sprite.SetSize(ElementStorage.sizeLookup[typeName].x, ElementStorage.sizeLookup[typeName].y);
	}
	
	void OnTriggerEnter(Collider coll) {
		if(activity != null) {
			activity.OnCollisionEnter(coll.gameObject);
		}
	}
	
	void OnTriggerExit(Collider coll) {
		if(activity != null) {
			activity.OnCollisionExit(coll.gameObject);
		}	
	}
	
	public virtual int Hit(int damage, Gun gun, Bullet bullet) {
		return Hit(damage, gun, bullet, false, 0, 0, 0);
	}
	
	/// <summary>
	/// Returns the life left after damage, which can be negative. With baseLife 100, smoke starts
	/// at life 66 and fire at 33. Any direct hit cancels a pending delayed hit.
	/// </summary>
	public virtual int Hit(int damage, Gun gun, Bullet bullet, bool forceExplosion, float explX, float explY, float explRadius) {
		life -= damage;
			
		if(life <= prototype.baseLife*0.66f) {
			EnableSmoke();
		}
		
		if(life <= prototype.baseLife*0.33f) {
			EnableFire();
		}
		
		if(life <= 0 && !dead) {
			Die(gun, bullet, forceExplosion, explX, explY, explRadius);
		}
		else {
			// Ricochet sounds only count hits on vehicles from machine-gun-slot guns or "tank_gun". The
			// counter is reset to 3–5 after each sound, so one sound plays every 3–5 qualifying
			// hits. For anti_vehicle_gun and tank_gun it is reset to 0 instead, so every
			// qualifying hit plays one.
			if(prototype.type == UnitTypeEnum.Vehicle && gun != null) {
				if(gun.Item.slot == SlotTypeEnum.MACHINE_GUN || gun.ItemId == "tank_gun") {
					hitsToNextRicochet--;
					if(hitsToNextRicochet <= 0) {
						int i = UnityEngine.Random.Range(1,4);
						SoundManager.PlaySound("ricochet"+i, UnityEngine.Random.Range(0.8f, 1.2f));
						hitsToNextRicochet = UnityEngine.Random.Range(3, 6);
						if(gun.ItemId == "anti_vehicle_gun" || gun.ItemId == "tank_gun") {
							hitsToNextRicochet = 0;
						}
					}
				}
			}
		}
		
		delayedHit = false;
		
		return life;
	}
	
	/// <summary>
	/// A later call replaces the pending damage and timer rather than adding to them; Update
	/// applies it once the delay runs out.
	/// </summary>
	public virtual void HitWithDelay(int damage, float delay) {
		delayedHit = true;
		delayedDamage = damage;
		delayedDamageTime = delay;
	}
	
	public virtual void EnableSmoke() {
		// The smokeActive flag makes repeat calls do nothing, since Hit calls this on every hit
		// below the threshold.
		if(smokeActive) {
			return;
		}
		
		smokeActive = true;					
		
		if(smokeEffect != null) {
			smokeEffect.transform.position = transform.position;
			smokeEffect.transform.parent = transform;
			smokeEffect.transform.Translate(new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
			smokeEffect.Play();
			Vector3 tmpPos = smokeEffect.transform.position;
			tmpPos.z -= 80;
			smokeEffect.transform.position = tmpPos;
		}
	}

	public virtual void EnableFire() {
		if(fireActive) {
			return;
		}
		
		// Setting smokeActive here keeps a later EnableSmoke call from restarting smoke once fire
		// has replaced it.
		smokeActive = true;
		if(smokeEffect != null) {
			smokeEffect.Stop();
		}
		
		fireActive = true;
		
		if(fireEffect != null) {
			fireEffect.transform.position = transform.position;
			fireEffect.transform.parent = transform;
			fireEffect.transform.Translate(new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0));
			fireEffect.Play();
			Vector3 tmpPos = fireEffect.transform.position;
			tmpPos.z -= 80;
			fireEffect.transform.position = tmpPos;
		}
	}
	
	public virtual void Die(Gun gun, Bullet bullet) {
		Die(gun, bullet, false, 0, 0, 0);
	}
	
	/// <summary>
	/// Deaths from a FlameGun fade the sprite to burntColor and skip the blast knockback. Infantry
	/// in a group that die from an explosive bullet or forced explosion are tweened away from the
	/// blast centre.
	/// </summary>
	public virtual void Die(Gun gun, Bullet bullet, bool forceExplosion, float explX, float explY, float explRadius) {
		if(dead) {
			return;	
		}
			
		if(gun is FlameGun && sprite != null) {
			SMUtils.colorTo(sprite, 0.5f, burntColor);
		}
		else if(prototype.type == UnitTypeEnum.Infantry && parent != null) {
			if((bullet != null && bullet.IsExplosive || forceExplosion)) {
				if(bullet != null) {
					explodeVector.Set(transform.position.x - bullet.transform.position.x, transform.position.y - bullet.transform.position.y);
					// Strength is blast radius over distance, capped at 3 and then scaled by 12.
					// Radius 50 at distance 25 gives 2, then 24, so the unit moves 48 units and
					// turns by 24 times the random 0.5 to 1.2 factor.
					explodeLength = bullet.hitArea.radius/explodeVector.magnitude;
				}
				else {
					explodeVector.Set(transform.position.x - explX, transform.position.y - explY);
					explodeLength = explRadius/explodeVector.magnitude;
				}
				
				explodeLength = Mathf.Min(explodeLength, 3);
				
				explodeVector.Normalize();
				explodeTime = Random.Range(0.7f, 1.2f);
				explodeRotation = Random.Range(0.5f, 1.2f)*(Random.value > 0.5f ? 1 : -1);
				explodeLength *= 12;
				
				Go.to(transform, explodeTime, new TweenConfig().position(explodeVector*explodeLength*2, true).rotation(new Vector3(0,0,explodeRotation*explodeLength), true).setEaseType(EaseType.CubicOut));
			}
		}
		
		if(smokeEffect != null) {
			smokeEffect.Stop();
		}
		
		if(fireEffect != null) {
			fireEffect.Stop();
		}
		
		if(dustEffect != null) {
			dustEffect.Stop();
		}
		
		if(deathEffect != null) {
			tmpVec3 = transform.position;
			tmpVec3.z -= 40;
			deathEffect.transform.position = tmpVec3;
			deathEffect.Play();	
		}
		
		if(unitExploder != null) {
			unitExploder.Enable();
		}
		
		// The unit is marked dead and loses its collider before GameManager.Killed and removal
		// from its group run.
		dead = true;
		collider.enabled = false;

		GameManager.Killed(this);
		
		deathAnimIn = 0.01f;
		
		if(parent != null) {
			UnitGroup group = parent as UnitGroup;
			if(group != null) {
				group.RemoveMember(this);
			}
		}
		
		if(prototype.type == UnitTypeEnum.Vehicle) {
			SoundManager.PlaySound("vehicle_explode", Random.Range(0.8f, 1.2f));
		}
	}
	
	/// <summary>
	/// Runs only once per death: the check below returns early when a clip whose name starts with
	/// "Death" is already playing. A null name from RandomDeathAnim skips the clip but still marks
	/// the animation as started.
	/// </summary>
	public virtual void DeathAnim() {
		string death = RandomDeathAnim();
		
		if(sprite != null) {
			UVAnimation curAnim = sprite.GetCurAnim();
			
			if(curAnim != null && curAnim.name.StartsWith("Death")) {
				return;	
			}
		}

		
		if(death != null) {
			if(prototype.type == UnitTypeEnum.Vehicle) {
				if(smokeEffect != null) {
					// Detaches smoke and fire so they stay put when the wreck is rotated by a
					// random angle.
					smokeEffect.transform.parent = null;
				}
				
				if(fireEffect != null) {
					fireEffect.transform.parent = null;
				}
				
				transform.RotateAround(Vector3.forward, Random.Range(0, 360));
			}
			
			sprite.DoAnim(death);
			
			sprite.SetAnimCompleteDelegate(AnimDeathCompleted);
		}
		
		deathAnimIn = -1;
		deathAnimStarted = true;
	}
	
	/// <summary>
	/// The delegate is cleared so it fires once. The fade keeps the current RGB and takes alpha to
	/// 0, and Update runs it over fadeAfterDeathTime.
	/// </summary>
	public virtual void AnimDeathCompleted(SpriteBase spr) {
		spr.SetAnimCompleteDelegate(null);
		
		startCol = spr.color;
		targetCol.r = spr.color.r;
		targetCol.g = spr.color.g;
		targetCol.b = spr.color.b;
		targetCol.a = 0;
		fadingAfterDeath = true;
		fadingTime = 0;
	}
	
	/// <summary>
	/// Brings a reused unit back to its spawn state: clears death, fade, delayed-hit and effect
	/// flags, restores life and speed from the prototype, and places it at the top of the screen. A
	/// UnitGroup does not rebuild its activity here.
	/// </summary>
	public virtual void Reset() {
		
		if(sprite == null) {
			sprite = GetComponent<PackedSprite>();
		}
		
		if(prototype == null) {
			prototype = UnitFactory.types[typeName];
		}
		

		
		parent = null;
		dead = false;
		nextShotIn = 0;

		fadingAfterDeath = false;
		fadingTime = 0;
		
		delayedHit = false;
		delayedDamageTime = -1;
		deathAnimIn = -1f;
		deathAnimStarted = false;

		smokeActive = false;
		fireActive = false;
		
		collider.enabled = true;
		
		if(smokeEffect != null) {
			smokeEffect.Stop();
		}
		
		if(fireEffect != null) {
			fireEffect.Stop();
		}
		
		if(dustEffect != null) {
			dustEffect.Stop();
		}
	
		sprite.SetColor(Color.white);
		
		sprite.Scale = 1;
		transform.rotation = Quaternion.identity;
		life = prototype.baseLife;
		speed = prototype.baseSpeed;
		
		
		ResetPosition();
		
		if(sprite != null && sprite.enabled) {
			sprite.DoAnim(RandomMoveAnim());
		}
		
		if(GetType() != typeof(UnitGroup)) {
			InitActivity();
		}
	}
	
	public virtual void ResetPosition() {
		
		// x falls in the middle 90% of the screen width: with width 1000, x lies between -450 and
		// 450. y sits one sprite height above the top edge.
		tmpVec3.x = Random.value*ScreenInfo.Width*0.9f - ScreenInfo.Width*0.45f;
		tmpVec3.y = ScreenInfo.Height/2+sprite.height;
		tmpVec3.z = UnitSpawner.UNIT_Z;
		transform.position = tmpVec3;
		
	}
	
	public virtual void SetPosition(float x, float y) {
		tmpVec3.x = x;
		tmpVec3.y = y;
		transform.position = tmpVec3;
	}
	
	public string RandomMoveAnim() {
		return "Move";
		
	}
	
	public string RandomShootAnim() {
		return "Shoot";
	}
	
	/// <summary>
	/// With an empty array, returns null and DeathAnim plays no clip.
	/// </summary>
	public string RandomDeathAnim() {
		
		if(animDeath.Length == 0) {
			return null;
		}
		
		if(animDeath.Length == 1) {
			return animDeath[0];
		}
		
		return animDeath[Random.Range(0, animDeath.Length)];
	}
	
	/// <summary>
	/// Records which effects were playing in the *Enabled flags so Unpause resumes only those. For
	/// a dead unit, smoke and fire are stopped outright. Group members are paused too.
	/// </summary>
	public virtual void Pause() {
			
		paused = true;
		
		if(sprite != null) {
			sprite.PauseAnim();
		}
		
		if(isGroup) {
			UnitGroup group = this as UnitGroup;
			for(int i = 0; i < group.members.Count; i++) {
				group.members[i].Pause();
			}
		}
		
		if(smokeEffect != null) {
			if(smokeEffect.isPlaying && !dead) {
				smokeEffect.Pause();
				smokeEnabled = true;
			}
			if(dead) {
				smokeEffect.Stop();
				smokeEnabled = false;
			}
		}
		
		if(fireEffect != null) {
			if(fireEffect.isPlaying && !dead) {
				fireEffect.Pause();
				fireEnabled = true;
			}
			if(dead) {
				fireEffect.Stop();
				fireEnabled = false;
			}
		}
		
		if(dustEffect != null) {
			if(dustEffect.isPlaying && !dead) {
				dustEffect.Pause();
				dustEnabled = true;
			}
			else {
				dustEffect.Stop();
				dustEnabled = false;
			}
		}
	}
	
	public virtual void Unpause() {
		paused = false;
		if(sprite != null) {
			sprite.UnpauseAnim();
		}
		
		if(isGroup) {
			UnitGroup group = this as UnitGroup;
			for(int i = 0; i < group.members.Count; i++) {
				group.members[i].Unpause();
			}
		}
		
		// A dead unit only has its sprite and members unpaused; its stopped effects stay off.
		if(dead) {
			return;
		}
		
		if(smokeEffect != null && smokeEnabled) {
			smokeEffect.Play();
			smokeEnabled = false;
		}
		
		if(fireEffect != null && fireEnabled) {
			fireEffect.Play();
			fireEnabled = false;
		}
		
		if(dustEffect != null && dustEnabled) {
			dustEffect.Play();
			dustEnabled = false;
		}		
	}
	
	public virtual void SetActive(bool active) {
		enabled = active;
		// Switches off the component and the whole object hierarchy, which is how a faded unit
		// leaves play until Reset.
		gameObject.SetActiveRecursively(active);
	}
	
	public virtual void Dispose() {
		
	}
	
	public virtual float Speed {
		get { return speed; }
	}
	
	public virtual UnitTypeEnum Type {
		get { return prototype.type; }
	}	
	
	/// <summary>
	/// A value set here overrides the prototype; a negative value, as at start, falls back to it.
	/// </summary>
	public virtual int GoldMedalChance {
		get { 
			if(goldMedalChance < 0) {
				return prototype.goldMedalChance;
			}
			return goldMedalChance; }
		set { goldMedalChance = value; }
	}
	
	public virtual int SilverMedalChance {
		get { 
			if(silverMedalChance < 0) {
				return prototype.silverMedalChance;
			}
			return silverMedalChance; }
		set { silverMedalChance = value; }
	}
	public virtual int BronzeMedalChance {
		get { 
			if(bronzeMedalChance < 0) {
				return prototype.bronzeMedalChance;
			}
			return bronzeMedalChance; }
		set { bronzeMedalChance = value; }
	}
	
	public virtual int Life {
		get { return life; }
	}
	
	public virtual void SetMoveVector(Vector3 vec) {
		moveVector = vec;
	}
	
	/// <summary>
	/// Equality and hashing use only id, so two units that both still have the default -1 count as
	/// equal in collections.
	/// </summary>
	public override int GetHashCode() {
		return id;
	}
	
	public override bool Equals(object obj) {
		if(obj == null) return false;
		BaseUnit a = obj as BaseUnit;
		if(a == null) return false;
		return this.id == a.id;
	}
	
	/// <summary>
	/// Stops tweens still running on this unit, such as the blast knockback started in Die.
	/// </summary>
	void OnDestroy() {
		Go.killAllTweensWithTarget(this);
		Go.killAllTweensWithTarget(transform);
	}
	
	/// <summary>
	/// True for the nine infantry-style types listed; every other type returns false.
	/// </summary>
	public static bool IsSpawnedInGroups(UnitNameEnum type) {
		
		switch(type)
		{
		case UnitNameEnum.SOLDIER_1:
		case UnitNameEnum.SOLDIER_2:
		case UnitNameEnum.SOLDIER_3:
		case UnitNameEnum.SOLDIER_4:
		case UnitNameEnum.SOLDIER_5:
		case UnitNameEnum.GRENADIER:
		case UnitNameEnum.BAZOOKA:
		case UnitNameEnum.MORTAR:
		case UnitNameEnum.KAMIKAZE:
			return true;
		}
		
		return false;
	}

	protected internal BaseUnit(System.UIntPtr dummy) : base(dummy) {}
}
