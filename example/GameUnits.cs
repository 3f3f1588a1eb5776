using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StateMachineCore;
using UnityEngine;

// Units and weapons: loads the unit types, places the bunker's machine guns with the player's
// items (left, centre, right) and a flame gun, spawns the units named across the top, then steps
// the frames while the host aims each gun at the nearest unit and feeds the flames the units in reach.
//   game [units=SOLDIER_1,TANK_1] [guns=anti_infantry_gun,anti_vehicle_gun] [seconds=30] [seed=1]
static class GameUnitsHost
{
	class Playing : FSMState<StateManager>
	{
		public int Type() { return StateManager.GAME; }
		public void Enter(StateManager m) { }
		public void Execute(StateManager m) { }
		public void Exit(StateManager m) { }
	}

	public static void Run(string[] args)
	{
		UnitNameEnum[] names = HostInputs.Get("units", "SOLDIER_1,SOLDIER_3,TANK_1,KAMIKAZE").Split(',').Select(n => Enum.Parse<UnitNameEnum>(n)).ToArray();
		string[] items = HostInputs.Get("guns", "anti_infantry_gun,anti_vehicle_gun").Split(',');
		float seconds = float.Parse(HostInputs.Get("seconds", "30"), System.Globalization.CultureInfo.InvariantCulture);
		UnityEngine.Random.seed = int.Parse(HostInputs.Get("seed", "1"));

		EngineLoop.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "units-" + Path.GetRandomFileName());
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographicSize = 480;
		camera.aspect = 2f / 3;
		cam.AddComponent<ScreenInfo>();
		new GameObject("UnitsSM").AddComponent<SpriteManager>();
		new GameObject("BunkerSM").AddComponent<SpriteManager>();
		Bunker bunker = new GameObject("Bunker").AddComponent<Bunker>();
		bunker.transform.position = new Vector3(0, -400, 0);
		new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
		new GameObject("States").AddComponent<StateManager>();
		StateManager.ChangeState(new Playing());
		new GameObject("Weapons").AddComponent<WeaponPrefabs>().prefabs = new[] { Bullet("bullet_vehicle") };
		UnitFactory.types.Clear();
		new UnitXmlLoader().Load();

		var guns = new List<Gun>();
		SlotEnum[] slots = { SlotEnum.MACHINE_GUN_L, SlotEnum.MACHINE_GUN_C, SlotEnum.MACHINE_GUN_R };
		for (int i = 0; i < items.Length && i < 3; i++)
		{
			PlayerInfo.EquipItem(items[i], slots[i]);
			Gun gun = Gun<Gun>(bunker, slots[i], (i - 1) * 120);
			gun.bulletPrefab = Bullet("bullet").GetComponent<Bullet>();
			guns.Add(gun);
		}
		PlayerInfo.EquipItem("flame_gun", SlotEnum.SPECIAL_WEAPON_C);
		FlameGun flame = Gun<FlameGun>(bunker, SlotEnum.SPECIAL_WEAPON_C, 0);
		flame.flames = new GameObject("Flames").AddComponent<ParticleSystem>();
		GameObject flameCollider = new GameObject("FlameCollider");
		flameCollider.transform.parent = flame.transform;
		flame.colliders = new[] { flameCollider.AddComponent<Collider>() };
		bunker.guns = guns.Append((Gun)flame).ToArray();

		var units = new List<BaseUnit>();
		for (int i = 0; i < names.Length; i++)
		{
			GameObject go = new GameObject(names[i] + "#" + i);
			PackedSprite sprite = go.AddComponent<PackedSprite>();
			sprite.width = sprite.height = 40;
			sprite.animations = new[] { new UVAnimation { name = "Move", loopCycles = -1, frames = new Rect[4] }, new UVAnimation { name = "Shoot", frames = new Rect[2] }, new UVAnimation { name = "Death", frames = new Rect[6] } };
			go.AddComponent<Collider>();
			BaseUnit unit = go.AddComponent<BaseUnit>();
			unit.typeName = names[i];
			unit.id = i;
			unit.animDeath = new[] { "Death" };
			go.AddComponent<UnitExploder>();
			unit.Reset();
			unit.SetPosition(-240 + 480f * (i + 0.5f) / names.Length, 200);
			units.Add(unit);
		}

		Console.WriteLine(UnitFactory.types.Count + " unit types; spawned " + string.Join(", ", units.Select(u => u.name + " (" + u.Type + ", life " + u.Life + ")")));
		var lives = units.ToDictionary(u => u, u => u.Life);
		var hits = units.ToDictionary(u => u, u => 0);
		int kills0 = GameManager.KillCount;
		var burning = new HashSet<BaseUnit>();
		int frames = Mathf.CeilToInt(seconds * 30);
		for (int f = 1; f <= frames && units.Any(u => !u.dead && u.gameObject.activeSelf); f++)
		{
			BaseUnit[] alive = units.Where(u => !u.dead && u.gameObject.activeSelf).ToArray();
			foreach (Gun gun in guns.Where(g => g.targetUnit == null || g.targetUnit.dead))
			{
				gun.ClearTarget();
				BaseUnit next = alive.OrderBy(u => Vector3.Distance(u.transform.position, gun.transform.position)).FirstOrDefault();
				if (next != null) gun.SetTarget(next.transform);
			}
			foreach (BaseUnit u in alive)
			{
				bool inReach = flame.flames.isPlaying && Vector3.Distance(u.transform.position, flame.transform.position) < 300;
				if (inReach && burning.Add(u)) u.activity.OnCollisionEnter(flameCollider);
				if (!inReach && burning.Remove(u)) u.activity.OnCollisionExit(flameCollider);
			}
			if (flame.CanAutoShoot && alive.Any(u => Vector3.Distance(u.transform.position, flame.transform.position) < 300))
			{
				flame.AutoShoot();
				Console.WriteLine(string.Format("{0,6:0.00}s flame gun fires", Time.time));
			}
			EngineLoop.Step(1f / 30);
			foreach (BaseUnit u in units.Where(u => u.Life != lives[u]))
			{
				hits[u]++;
				if (u.dead && lives[u] > 0)
					Console.WriteLine(string.Format("{0,6:0.00}s {1} killed after {2} hits", Time.time, u.name, hits[u]));
				lives[u] = u.Life;
			}
			if (f % 150 == 0)
				Console.WriteLine(string.Format("{0,6:0.00}s lives: ", Time.time) + string.Join(", ", alive.Select(u => u.name + " " + u.Life + " at y " + u.transform.position.y.ToString("0"))));
		}
		foreach (BaseUnit u in units)
			Console.WriteLine(u.name + ": " + hits[u] + " hits, " + (u.dead ? "dead" : u.gameObject.activeSelf ? "alive, life " + u.Life : "drove off"));
		Console.WriteLine("kills: " + (GameManager.KillCount - kills0) + " after " + Time.time.ToString("0.00") + "s");
	}

	static GameObject Bullet(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<PackedSprite>();
		go.AddComponent<SphereCollider>();
		go.AddComponent<Bullet>();
		return go;
	}

	static T Gun<T>(Bunker bunker, SlotEnum slot, float x) where T : Gun
	{
		Transform mount = new GameObject(slot + "Base").transform;
		mount.position = new Vector3(x, -400, 0);
		mount.parent = bunker.transform;
		GameObject go = new GameObject(slot.ToString());
		go.transform.position = mount.position;
		go.transform.parent = mount;
		go.AddComponent<PackedSprite>();
		GameObject flash = new GameObject("Flash");
		flash.transform.parent = go.transform;
		flash.transform.localPosition = new Vector3(0, 30, 0);
		T gun = go.AddComponent<T>();
		gun.slot = slot;
		gun.bunkerBase = mount;
		gun.flash = flash.transform;
		return gun;
	}
}
