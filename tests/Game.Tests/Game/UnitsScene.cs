using System.IO;
using StateMachineCore;
using UnityEngine;

namespace Game.Tests
{
	// Builds the battle scene as the game's scene holds it: camera and screen metrics, the units'
	// and bunker's sprite managers, the bunker with its guns, the player's progress and the unit
	// types, then units made as the spawner makes them (Reset, then placed).
	static class UnitsScene
	{
		public const float BunkerY = -400;

		public static void Begin()
		{
			EngineLoop.Reset();
			PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "units-" + Path.GetRandomFileName());
			UnitFactory.types.Clear();
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			Camera camera = cam.AddComponent<Camera>();
			camera.orthographicSize = 480;
			camera.aspect = 640f / 960f;
			cam.AddComponent<ScreenInfo>();
			new GameObject("UnitsSM").AddComponent<SpriteManager>();
			new GameObject("BunkerSM").AddComponent<SpriteManager>();
			new GameObject("Bunker").AddComponent<Bunker>().transform.position = new Vector3(0, BunkerY, 0);
			new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
			new GameObject("States").AddComponent<StateManager>();
			StateManager.ChangeState(new Playing());
			new UnitXmlLoader().Load();
		}

		public static ParticleSystem Effect(string name)
		{
			return new GameObject(name).AddComponent<ParticleSystem>();
		}

		public static BaseUnit Unit(UnitNameEnum type, int id, float x, float y)
		{
			return Unit<BaseUnit>(type, id, x, y);
		}

		public static T Unit<T>(UnitNameEnum type, int id, float x, float y) where T : BaseUnit
		{
			GameObject go = new GameObject(type + "_" + id);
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
			unit.Reset();
			unit.SetPosition(x, y);
			return unit;
		}

		static UVAnimation Anim(string name, int frames, int loops)
		{
			return new UVAnimation { name = name, framerate = 10, loopCycles = loops, frames = new Rect[frames] };
		}

		public static Bullet BulletPrefab(string name)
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
			bunker.guns = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Append(bunker.guns, gun));
			return gun;
		}

		// A flame gun, bought and equipped, with three flame colliders in a holder and a reload bar.
		public static T FlameGun<T>(SlotEnum slot, float x, out Reloading reloading) where T : Gun
		{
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
				c.transform.localScale = new Vector3(60, 20, 1);
				colliders[i] = c.AddComponent<Collider>();
			}
			reloading = new GameObject("Reloading").AddComponent<Reloading>();
			reloading.bar = new GameObject("Bar").transform;
			reloading.bar.parent = reloading.transform;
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

		public static void Frames(float seconds)
		{
			EngineLoop.Run(Mathf.CeilToInt(seconds * 60), 1f / 60);
		}

		// The scene's current state while the battle runs.
		class Playing : FSMState<StateManager>
		{
			public int Type() { return StateManager.GAME; }
			public void Enter(StateManager manager) { }
			public void Execute(StateManager manager) { }
			public void Exit(StateManager manager) { }
		}
	}
}
