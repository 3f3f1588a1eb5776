/*
 * Runs a small battle in the bunker scene. It equips up to three machine guns with the named items
 * in the left, centre and right slots and adds a flame gun in the centre special slot. It then
 * spawns the named units evenly across the top and steps 1/30 s frames. Each frame, a gun whose
 * target is missing or dead is aimed at the nearest living unit. Units get flame enter and exit
 * collisions as they come within or leave 300 units of the playing flames, and the flame gun fires
 * when one is near. Life changes are counted as hits, and the run ends when time runs out or no
 * unit is alive and active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Units and weapons: loads the unit types, places the bunker's machine guns with the player's
// items (left, centre, right) and a flame gun, spawns the units named across the top, then steps
// the frames while the host aims each gun at the nearest unit and feeds the flames the units in reach.
//   game [units=SOLDIER_1,TANK_1] [guns=anti_infantry_gun,anti_vehicle_gun] [seconds=30] [seed=1]
public static class GameUnitsHost
{
	/// <summary>
	/// Shared with GameStatesHost so both scenes place the bunker at the same height.
	/// </summary>
	public const float BunkerY = -400;

	public static void Run(string[] args)
	{
		ShopItem[] items = HostInputs.List<ShopItem>("guns", "anti_infantry_gun,anti_vehicle_gun", "item", GameProgressHost.Item);
		float seconds = (float)HostInputs.Number("seconds", 30);
		UnityEngine.Random.seed = (int)HostInputs.Number("seed", 1);

		// The player's saved items: a copy of the progress part's file.
		PlayerPrefs.FilePath = HostInputs.Get("prefs", null);
		// Scene loads the unit types, so it has to run before the names are checked against them.
		Scene(PlayerPrefs.FilePath);
		// A name counts only if it parses as UnitNameEnum and a type for it was loaded.
		UnitNameEnum[] names = HostInputs.List("units", "SOLDIER_1,SOLDIER_3,TANK_1,KAMIKAZE", "unit", (string text, out UnitNameEnum name) => Enum.TryParse(text, out name) && UnitFactory.types.ContainsKey(name));
		// The vehicle bullet is the one registered weapon prefab; each gun gets its own plain
		// bullet.
		new GameObject("Weapons").AddComponent<WeaponPrefabs>().prefabs = new[] { Bullet("bullet_vehicle").gameObject };
		var guns = new List<Gun>();
		SlotEnum[] slots = { SlotEnum.MACHINE_GUN_L, SlotEnum.MACHINE_GUN_C, SlotEnum.MACHINE_GUN_R };
		// At most three guns; extra items are ignored.
		for (int i = 0; i < items.Length && i < 3; i++)
		{
			PlayerInfo.EquipItem(items[i].id, slots[i]);
			// (i-1)*120 puts the guns at x -120, 0 and 120.
			Gun gun = Gun<Gun>(slots[i], (i - 1) * 120);
			gun.bulletPrefab = Bullet("bullet");
			guns.Add(gun);
		}
		FlameGun flame = FlameGun<FlameGun>(SlotEnum.SPECIAL_WEAPON_C, 0, out _);
		// The first flame collider stands for the flames in every collision call below.
		GameObject flameCollider = flame.colliders[0].gameObject;

		var units = new List<BaseUnit>();
		for (int i = 0; i < names.Length; i++)
		{
			// Units are spread evenly over x -240 to 240: with four names they stand at -180, -60,
			// 60 and 180, all at y 200.
			BaseUnit unit = Unit(names[i], i, -240 + 480f * (i + 0.5f) / names.Length, 200);
			unit.gameObject.AddComponent<UnitExploder>();
			units.Add(unit);
		}

		Console.WriteLine(UnitFactory.types.Count + " unit types; spawned " + string.Join(", ", units.Select(u => u.name + " (" + u.Type + ", life " + u.Life + ")")));
		// Last seen lives; a hit is counted per frame in which a life changes, not per bullet.
		var lives = units.ToDictionary(u => u, u => u.Life);
		var hits = units.ToDictionary(u => u, u => 0);
		int kills0 = GameManager.KillCount;
		var burning = new HashSet<BaseUnit>();
		// 30 frames per second, so 30 s gives 900 frames.
		int frames = Mathf.CeilToInt(seconds * 30);
		// Stops early once every unit is dead or inactive; an inactive unit that is not dead is
		// reported as having driven off.
		for (int f = 1; f <= frames && units.Any(u => !u.dead && u.gameObject.activeSelf); f++)
		{
			BaseUnit[] alive = units.Where(u => !u.dead && u.gameObject.activeSelf).ToArray();
			// Only guns without a living target are retargeted; a gun stays cleared when no unit
			// is left.
			foreach (Gun gun in guns.Where(g => g.targetUnit == null || g.targetUnit.dead))
			{
				gun.ClearTarget();
				BaseUnit next = alive.OrderBy(u => Vector3.Distance(u.transform.position, gun.transform.position)).FirstOrDefault();
				if (next != null) gun.SetTarget(next.transform);
			}
			foreach (BaseUnit u in alive)
			{
				bool inReach = flame.flames.isPlaying && Vector3.Distance(u.transform.position, flame.transform.position) < 300;
				// The burning set sends enter only once when a unit comes into reach and exit only
				// once when it leaves.
				if (inReach && burning.Add(u)) u.activity.OnCollisionEnter(flameCollider);
				if (!inReach && burning.Remove(u)) u.activity.OnCollisionExit(flameCollider);
			}
			// Fires only when the gun can auto-shoot and some living unit is within 300.
			if (flame.CanAutoShoot && alive.Any(u => Vector3.Distance(u.transform.position, flame.transform.position) < 300))
			{
				flame.AutoShoot();
				Console.WriteLine(string.Format("{0,6:0.00}s flame gun fires", Time.time));
			}
			EngineLoop.Step(1f / 30);
			if (f == 1)
				Console.WriteLine("guns: " + string.Join(", ", guns.Select(g => g.slot + " " + g.ItemId + " (damage " + g.damageInfantry + "/" + g.damageVehicle + ", fire rate " + g.shotFreq + ")")));
			foreach (BaseUnit u in units.Where(u => u.Life != lives[u]))
			{
				hits[u]++;
				// A kill is printed once, in the frame the unit turns dead while its last seen
				// life was above 0.
				if (u.dead && lives[u] > 0)
					Console.WriteLine(string.Format("{0,6:0.00}s {1} killed after {2} hits", Time.time, u.name, hits[u]));
				lives[u] = u.Life;
			}
			// Every 150 frames, i.e. every 5 seconds.
			if (f % 150 == 0)
				Console.WriteLine(string.Format("{0,6:0.00}s lives: ", Time.time) + string.Join(", ", alive.Select(u => u.name + " " + u.Life + " at y " + u.transform.position.y.ToString("0"))));
		}
		foreach (BaseUnit u in units)
			Console.WriteLine(u.name + ": " + hits[u] + " hits, " + (u.dead ? "dead" : u.gameObject.activeSelf ? "alive, life " + u.Life : "drove off"));
		// Only kills made in this battle count, measured from the count before the loop.
		Console.WriteLine("kills: " + (GameManager.KillCount - kills0) + " after " + Time.time.ToString("0.00") + "s");
		TempPrefs.End();
	}

	// The battle scene as the game's scene holds it: screen, camera and screen metrics, the units' and
	// bunker's sprite managers, the bunker, the player's progress (fresh, or a copy of the saved file
	// named), the battle playing and the unit types.
	public static void Scene(string saved = null)
	{
		EngineLoop.Reset();
		// Temporary prefs, started from a copy of the saved file when one is named.
		TempPrefs.Start("units-", saved);
		// Cleared so that loading again does not keep types from an earlier scene.
		UnitFactory.types.Clear();
		Screen.width = 640;
		Screen.height = 960;
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographicSize = 480;
		cam.AddComponent<ScreenInfo>();
		new GameObject("UnitsSM").AddComponent<SpriteManager>();
		new GameObject("BunkerSM").AddComponent<SpriteManager>();
		new GameObject("Bunker").AddComponent<Bunker>().transform.position = new Vector3(0, BunkerY, 0);
		new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
		new GameObject("States").AddComponent<StateManager>();
		StateManager.ChangeState(GameManager.GetInstance());
		new UnitXmlLoader().Load();
	}

	static ParticleSystem Effect(string name)
	{
		return new GameObject(name).AddComponent<ParticleSystem>();
	}

	public static BaseUnit Unit(UnitNameEnum type, int id, float x, float y)
	{
		return Unit<BaseUnit>(type, id, x, y);
	}

	// A unit made as the spawner makes it: Reset, then placed.
	public static T Unit<T>(UnitNameEnum type, int id, float x, float y) where T : BaseUnit
	{
		// Named type#id, e.g. TANK_1#2.
		GameObject go = new GameObject(type + "#" + id);
		PackedSprite sprite = go.AddComponent<PackedSprite>();
		sprite.width = sprite.height = 40;
		sprite.animations = new[] { Anim("Move", 4, -1), Anim("Shoot", 2, 0), Anim("Death", 6, 0) };
		go.AddComponent<Collider>();
		T unit = go.AddComponent<T>();
		unit.typeName = type;
		unit.id = id;
		unit.animDeath = new[] { "Death" };
		unit.smokeEffectPrefab = Effect("Smoke");
		unit.fireEffectPrefab = Effect("Fire");
		unit.dustEffectPrefab = Effect("Dust");
		// Reset comes first, then the position is set.
		unit.Reset();
		unit.SetPosition(x, y);
		return unit;
	}

	public static UVAnimation Anim(string name, int frames, int loops)
	{
		// Frames are empty rects at 10 per second.
		return new UVAnimation { name = name, framerate = 10, loopCycles = loops, frames = new Rect[frames] };
	}

	public static Bullet Bullet(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<PackedSprite>();
		go.AddComponent<SphereCollider>();
		return go.AddComponent<Bullet>();
	}

	// A gun of the bunker in the given slot, x from the bunker's centre, turning about its mount.
	public static T Gun<T>(SlotEnum slot, float x) where T : Gun
	{
		Bunker bunker = Bunker.GetInstance();
		Transform mount = new GameObject(slot + "Base").transform;
		mount.position = new Vector3(x, BunkerY, 0);
		// The mount hangs under the bunker and the gun under the mount, so the gun turns about the
		// mount; the barrel is 20 above the gun, and the flash 20 above the barrel.
		mount.parent = bunker.transform;
		GameObject go = new GameObject(slot.ToString());
		go.transform.position = mount.position;
		go.transform.parent = mount;
		go.AddComponent<PackedSprite>();
		GameObject barrel = new GameObject("Barrel");
		barrel.transform.parent = go.transform;
		barrel.transform.localPosition = new Vector3(0, 20, 0);
		GameObject flash = new GameObject("Flash");
		flash.transform.parent = barrel.transform;
		flash.transform.localPosition = new Vector3(0, 20, 0);
		T gun = go.AddComponent<T>();
		gun.slot = slot;
		gun.bunkerBase = mount;
		gun.barrel = barrel.AddComponent<PackedSprite>();
		gun.flash = flash.transform;
		gun.recoilDirection = Vector3.up;
		gun.shotPrefab = Effect("Shot");
		// Added to the bunker's guns, after any it already has.
		bunker.guns = bunker.guns.Append(gun).ToArray();
		return gun;
	}

	// A flame gun, bought and equipped, with three flame colliders in a holder and a reload bar.
	public static T FlameGun<T>(SlotEnum slot, float x, out Reloading reloading) where T : Gun
	{
		// Bought at level 0 and equipped before the gun is built.
		PlayerInfo.PurchaseItem(ItemInfo.GetById("flame_gun"), 0, slot, false);
		PlayerInfo.EquipItem("flame_gun", slot);
		T gun = Gun<T>(slot, x);
		Transform holder = new GameObject("Colliders").transform;
		holder.parent = gun.transform;
		Collider[] colliders = new Collider[3];
		for (int i = 0; i < colliders.Length; i++)
		{
			GameObject c = new GameObject("Flame" + i);
			c.transform.parent = holder;
			// The three flame colliders are each 60 by 20.
			c.transform.localScale = new Vector3(60, 20, 1);
			colliders[i] = c.AddComponent<Collider>();
		}
		reloading = new GameObject("Reloading").AddComponent<Reloading>();
		reloading.bar = new GameObject("Bar").transform;
		reloading.bar.parent = reloading.transform;
		// The reload bar starts hidden.
		reloading.gameObject.SetActive(false);
		if (gun is FlameGun f)
		{
			f.flames = Effect("Flames");
			f.colliders = colliders;
			f.collidersHolder = holder;
		}
		else
		{
			FlameGunOld o = (FlameGunOld)(Gun)gun;
			o.flames = Effect("Flames");
			o.colliders = colliders;
			o.collidersHolder = holder;
		}
		gun.reloading = reloading;
		return gun;
	}

	// Frames of 1/60 s for the given seconds.
	public static void Frames(float seconds)
	{
		// Seconds are rounded up to whole frames of 1/60 s: 0.5 s runs 30.
		EngineLoop.Run(Mathf.CeilToInt(seconds * 60), 1f / 60);
	}
}
