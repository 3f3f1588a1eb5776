/*
 * Checks unit data loading and the behaviour of units, guns, flame guns and sounds in scenes built
 * by GameUnitsHost. Unit types are parsed from XML into the static UnitFactory.types table, which
 * tests clear before loading. GameUnitsHost then places units and weapons, and
 * GameUnitsHost.Frames or EngineLoop.Step advance time so that moves, hits, deaths and reloads
 * play out. Many assertions read SoundManager.LastAudioSource to see which sound a step played, so
 * tests set it to null right before the step they watch. GameManager.KillCount is read before a
 * kill so the test can check it rises by exactly the number of deaths.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UnitsTests
	{
		static ParticleSystem Fx(BaseUnit unit, string name)
		{
			// Finds the first particle system under the unit whose name starts with the prefix,
			// inactive ones included. First throws when none matches.
			return unit.GetComponentsInChildren<ParticleSystem>(true).First(p => p.name.StartsWith(name));
		}

		static string Sound()
		{
			// Gives the name of the source the last sound played on, or null when none is
			// recorded.
			return SoundManager.LastAudioSource == null ? null : SoundManager.LastAudioSource.name;
		}

		// The unit types come from the game's data through XmlNetLoader, the data file and Resources.
		[Fact]
		public void UnitTypesLoadIntoTheFactory()
		{
			// The table is static, so it is cleared before Load fills it with 24 types.
			UnitFactory.types.Clear();
			new UnitXmlLoader().Load();
			Assert.Equal(24, UnitFactory.types.Count);
			UnitType tank = UnitFactory.types[UnitNameEnum.TANK_1];
			Assert.Equal(UnitTypeEnum.Vehicle, tank.type);
			Assert.Equal(UnitActivityEnum.MovingAndShooting, tank.activity);
			Assert.Equal(120, tank.baseLife);
			Assert.Equal(4f, tank.moveTime);
			Assert.Equal(new[] { 40, 15, 5 }, new[] { tank.bronzeMedalChance, tank.silverMedalChance, tank.goldMedalChance });
			Assert.Equal(50f, UnitFactory.types[UnitNameEnum.KAMIKAZE].explRadius);

			// Loading from the file and parsing must give the same XML as loading from Resources,
			// and the same 24 types.
			UnitFactory.types.Clear();
			UnitXmlLoader fromFile = new UnitXmlLoader();
			Assert.True(fromFile.LoadFromFile());
			fromFile.Parse();
			UnitXmlLoader fromResources = new UnitXmlLoader();
			Assert.True(fromResources.LoadFromResources());
			Assert.Equal(fromFile.doc.OuterXml, fromResources.doc.OuterXml);
			Assert.Equal(24, UnitFactory.types.Count);
		}

		[Fact]
		public void MoveTimeTakesEitherNameAndBadFilesFail()
		{
			GameUnitsHost.Scene();
			UnitXmlLoader loader = new UnitXmlLoader();
			// Parse throws ArgumentException on the JEEP_9 name. Once it is renamed JEEP_2, the
			// space-padded name under either Name or name parses, move_time 2.5 is used, the tin
			// medal is ignored and the missing bronze stays 0. TRUCK_1 has no move_time, so its
			// moveTime comes from shooting_frequency, 0.5.
			loader.doc.LoadXml("<unit_types><unit_type><Name> JEEP_9 </Name><shooting_frequency>1.5</shooting_frequency>"
				+ "<move_time>2.5</move_time><medal type='Gold'>7</medal><medal type='tin'>9</medal></unit_type>"
				+ "<unit_type><name>TRUCK_1</name><shooting_frequency>0.5</shooting_frequency></unit_type></unit_types>");
			UnitFactory.types.Clear();
			Assert.Throws<ArgumentException>(() => loader.Parse());
			loader.doc.LoadXml(loader.doc.OuterXml.Replace("JEEP_9", "JEEP_2"));
			loader.Parse();
			Assert.Equal(2.5f, UnitFactory.types[UnitNameEnum.JEEP_2].moveTime);
			Assert.Equal(7, UnitFactory.types[UnitNameEnum.JEEP_2].goldMedalChance);
			Assert.Equal(0, UnitFactory.types[UnitNameEnum.JEEP_2].bronzeMedalChance);
			Assert.Equal(0.5f, UnitFactory.types[UnitNameEnum.TRUCK_1].moveTime);

			// dataPath, platform and the quitting handler are global, so the finally block
			// restores them whatever fails.
			string dataPath = Application.dataPath;
			int quits = 0;
			Action onQuit = () => quits++;
			Application.quitting += onQuit;
			try
			{
				// An empty temporary data folder makes both loads fail, and the two failures
				// together raise quitting once. On Android a failed file load adds no quit, and a
				// truncated Resources file fails to load.
				Application.dataPath = Directory.CreateTempSubdirectory().FullName;
				Assert.False(new UnitXmlLoader().LoadFromFile());
				Assert.False(new UnitXmlLoader().LoadFromResources());
				Assert.Equal(1, quits);
				Application.platform = RuntimePlatform.Android;
				Assert.False(new UnitXmlLoader().LoadFromFile());
				Assert.Equal(1, quits);
				Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources"));
				File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "UnitTypes.xml"), "<unit_types>");
				Assert.False(new UnitXmlLoader().LoadFromResources());
			}
			finally
			{
				Application.quitting -= onQuit;
				Directory.Delete(Application.dataPath, true);
				Application.dataPath = dataPath;
				Application.platform = RuntimePlatform.WP8Player;
			}
		}

		// A unit starts its activity, walks with its dust, smokes, burns, dies once, plays its
		// death and fades out.
		[Fact]
		public void UnitWalksIsHitDiesAndFadesOut()
		{
			GameUnitsHost.Scene();
			BaseUnit tank = GameUnitsHost.Unit(UnitNameEnum.TANK_1, 1, 0, 300);
			// Over the first second the tank moves down by about 10 from y 300, with its dust
			// playing.
			GameUnitsHost.Frames(1);
			Assert.IsType<MovingAndShootingActivity>(tank.activity);
			Assert.InRange(tank.transform.position.y, 289.5f, 290.5f);
			Assert.True(Fx(tank, "Dust").isPlaying);
			Assert.False(Fx(tank, "Smoke").isPlaying);

			int kills = GameManager.KillCount;
			// Hit returns the life left, 120 - 90 = 30. At that life fire is on and smoke is off.
			Assert.Equal(30, tank.Hit(90, null, null));
			Assert.True(Fx(tank, "Fire").isPlaying);
			Assert.False(Fx(tank, "Smoke").isPlaying);
			// The last 30 kills it: dead, collider off, one kill counted and the vehicle explosion
			// sound played.
			tank.Hit(30, null, null);
			Assert.True(tank.dead);
			Assert.False(tank.collider.enabled);
			Assert.Equal(kills + 1, GameManager.KillCount);
			Assert.Equal("vehicle_explode", Sound());

			GameUnitsHost.Frames(0.1f);
			Assert.Equal("Death", tank.sprite.GetCurAnim().name);
			// After 3 s the sprite is partly faded but still active; after 6 s the object is
			// deactivated.
			GameUnitsHost.Frames(3);
			Assert.True(tank.gameObject.activeSelf);
			Assert.InRange(tank.sprite.color.a, 0.01f, 0.9f);
			GameUnitsHost.Frames(3);
			Assert.False(tank.gameObject.activeSelf);
		}

		[Fact]
		public void SmokeAndFireStartAtTheirShareOfBaseLife()
		{
			GameUnitsHost.Scene();
			BaseUnit tank = GameUnitsHost.Unit(UnitNameEnum.TANK_1, 1, 0, 300);
			GameUnitsHost.Frames(0.1f);
			// Smoke starts below 80 life: 40 damage leaves 80 with no smoke, and 41 leaves 79 with
			// smoke. Fire starts below 40: 80 damage leaves 40 with no fire, and 81 leaves 39 with
			// fire, at which point smoke stops.
			tank.Hit(40, null, null);
			Assert.False(Fx(tank, "Smoke").isPlaying);
			tank.Hit(1, null, null);
			Assert.True(Fx(tank, "Smoke").isPlaying);
			tank.Hit(39, null, null);
			Assert.False(Fx(tank, "Fire").isPlaying);
			tank.Hit(1, null, null);
			Assert.True(Fx(tank, "Fire").isPlaying);
			Assert.False(Fx(tank, "Smoke").isPlaying);
		}

		[Fact]
		public void DeathComesOnceAndAHitCancelsTheDelayedOne()
		{
			GameUnitsHost.Scene();
			BaseUnit soldier = GameUnitsHost.Unit(UnitNameEnum.SOLDIER_1, 1, 0, 300);
			GameUnitsHost.Frames(0.1f);
			// The direct hit before the delay ends cancels the delayed 10, so only 1 is lost and
			// life is 10 - 1 = 9.
			soldier.HitWithDelay(10, 0.3f);
			soldier.Hit(1, null, null);
			GameUnitsHost.Frames(0.5f);
			Assert.Equal(9, soldier.Life);

			int kills = GameManager.KillCount;
			// A delayed 9 lands between 0.2 and 0.4 s. Once the soldier is dead, Hit returns 0 - 5
			// = -5 and a further Die adds no kill.
			soldier.HitWithDelay(9, 0.3f);
			GameUnitsHost.Frames(0.2f);
			Assert.False(soldier.dead);
			GameUnitsHost.Frames(0.2f);
			Assert.True(soldier.dead);
			Assert.Equal(-5, soldier.Hit(5, null, null));
			soldier.Die(null, null);
			Assert.Equal(kills + 1, GameManager.KillCount);
		}

		[Fact]
		public void RicochetsCountMachineGunSlotAndTankGunHitsOnVehicles()
		{
			GameUnitsHost.Scene();
			Gun gun = GameUnitsHost.Gun<Gun>(SlotEnum.MACHINE_GUN_L, 0);
			BaseUnit tank = GameUnitsHost.Unit(UnitNameEnum.TANK_6, 1, 0, 300);
			BaseUnit soldier = GameUnitsHost.Unit(UnitNameEnum.SOLDIER_5, 2, 50, 300);
			// Returns true when a 1-damage hit from the gun plays a ricochet sound.
			// LastAudioSource is cleared first so that an earlier sound does not count.
			Func<BaseUnit, bool> rings = unit =>
			{
				SoundManager.LastAudioSource = null;
				unit.Hit(1, gun, null);
				return Sound() != null && Sound().StartsWith("ricochet");
			};

			gun.SetItemParams(ItemInfo.GetById("anti_infantry_gun"));
			// With the anti-infantry item, the first hit on the vehicle rings and then every 3rd
			// to 5th hit does. Infantry never rings.
			int[] rang = Enumerable.Range(0, 30).Where(i => rings(tank)).ToArray();
			Assert.Equal(0, rang[0]);
			Assert.All(rang.Skip(1).Zip(rang, (b, a) => b - a), gap => Assert.InRange(gap, 3, 5));
			Assert.DoesNotContain(true, Enumerable.Range(0, 10).Select(i => rings(soldier)));

			// With the tank gun, ringing starts within the first five hits and every later hit
			// rings. The flame gun never rings.
			gun.SetItemParams(ItemInfo.GetById("tank_gun"));
			bool[] tankGun = Enumerable.Range(0, 10).Select(i => rings(tank)).ToArray();
			int first = Array.IndexOf(tankGun, true);
			Assert.InRange(first, 0, 4);
			Assert.All(tankGun.Skip(first), Assert.True);
			gun.SetItemParams(ItemInfo.GetById("flame_gun"));
			Assert.DoesNotContain(true, Enumerable.Range(0, 10).Select(i => rings(tank)));
		}

		[Fact]
		public void GroupedInfantryIsKnockedBackAndLeavesItsGroup()
		{
			GameUnitsHost.Scene();
			// The group is itself a unit. Three 10-life soldiers are parented to it and listed in
			// its members.
			UnitGroup group = GameUnitsHost.Unit<UnitGroup>(UnitNameEnum.SOLDIER_1, 10, 0, 200);
			group.isGroup = true;
			BaseUnit[] members = Enumerable.Range(0, 3).Select(i => GameUnitsHost.Unit(UnitNameEnum.SOLDIER_1, 11 + i, -20 + 20 * i, 200)).ToArray();
			foreach (BaseUnit m in members)
			{
				m.parent = group;
				m.transform.parent = group.transform;
				group.members.Add(m);
			}
			GameUnitsHost.Frames(0.1f);

			// A hit on the group lands on the first member only: 10 - 4 = 6.
			group.Hit(4, null, null);
			Assert.Equal(new[] { 6, 10, 10 }, members.Select(m => m.Life));
			group.Pause();
			// A member that dies leaves the list even while the group is paused, and plays its
			// death.
			members[0].Hit(6, null, null);
			Assert.Equal(members.Skip(1), group.members);
			GameUnitsHost.Frames(0.2f);
			Assert.Equal("Death", members[0].sprite.GetCurAnim().name);

			int kills = GameManager.KillCount;
			Vector3 before = members[1].transform.position;
			group.Unpause();
			// 10 damage kills both remaining members and the group. The hit's trailing arguments
			// include 150, and after 1.5 s a dead member must be more than 10 further from (0,
			// 150) than before.
			group.Hit(10, null, null, true, 0, 150, 60);
			Assert.Equal(kills + 2, GameManager.KillCount);
			Assert.Empty(group.members);
			Assert.True(group.dead);
			GameUnitsHost.Frames(1.5f);
			Assert.True(Vector2.Distance(members[1].transform.position, new Vector2(0, 150)) > Vector2.Distance(before, new Vector2(0, 150)) + 10);
		}

		[Fact]
		public void PauseFreezesTheUnitAndItsEffects()
		{
			GameUnitsHost.Scene();
			BaseUnit tank = GameUnitsHost.Unit(UnitNameEnum.TANK_1, 1, 0, 300);
			GameUnitsHost.Frames(0.1f);
			tank.Hit(50, null, null);
			// 50 damage leaves 70, which is below the smoke threshold. Yet while the tank is
			// paused it neither moves nor smokes; after unpausing it smokes and has moved down by
			// more than 9.
			tank.Pause();
			Vector3 at = tank.transform.position;
			GameUnitsHost.Frames(1);
			Assert.Equal(at, tank.transform.position);
			Assert.False(Fx(tank, "Smoke").isPlaying);
			tank.Unpause();
			GameUnitsHost.Frames(1);
			Assert.True(Fx(tank, "Smoke").isPlaying);
			Assert.True(tank.transform.position.y < at.y - 9);
		}

		// Two kamikazes in each other's blast: each dies once, the chain doesn't come back.
		[Fact]
		public void KamikazeBlowsUpAtTheBunkerAndHurtsUnitsAround()
		{
			GameUnitsHost.Scene();
			// Both kamikazes explode within 0.5 s and each counts one kill. The tank 30 from the
			// first, inside the 50 radius, loses 10 once. The tank 200 away is outside both blasts
			// and keeps 120.
			BaseUnit kamikaze = GameUnitsHost.Unit(UnitNameEnum.KAMIKAZE, 1, 0, GameUnitsHost.BunkerY + 5);
			kamikaze.gameObject.AddComponent<UnitExploder>();
			BaseUnit second = GameUnitsHost.Unit(UnitNameEnum.KAMIKAZE, 4, -30, GameUnitsHost.BunkerY + 5);
			second.gameObject.AddComponent<UnitExploder>();
			BaseUnit near = GameUnitsHost.Unit(UnitNameEnum.TANK_1, 2, 30, GameUnitsHost.BunkerY + 5);
			BaseUnit far = GameUnitsHost.Unit(UnitNameEnum.TANK_1, 3, 200, GameUnitsHost.BunkerY + 5);
			int kills = GameManager.KillCount;
			GameUnitsHost.Frames(0.5f);
			Assert.True(kamikaze.dead && second.dead);
			Assert.Equal(kills + 2, GameManager.KillCount);
			Assert.Equal(110, near.Life);
			Assert.Equal(120, far.Life);
		}

		[Fact]
		public void MedalChancesFallBackToTheTypeAndGroupsAreInfantry()
		{
			GameUnitsHost.Scene();
			BaseUnit soldier = GameUnitsHost.Unit(UnitNameEnum.SOLDIER_3, 1, 0, 300);
			// A set chance holds, and a negative one falls back to the type's value, here 1 for
			// gold; bronze is 14. Every name up to KAMIKAZE in enum order spawns in groups, and
			// none after it does.
			soldier.GoldMedalChance = 50;
			Assert.Equal(50, soldier.GoldMedalChance);
			soldier.GoldMedalChance = -1;
			Assert.Equal(1, soldier.GoldMedalChance);
			Assert.Equal(14, soldier.BronzeMedalChance);
			foreach (UnitNameEnum name in Enum.GetValues(typeof(UnitNameEnum)))
			{
				Assert.Equal(name <= UnitNameEnum.KAMIKAZE, BaseUnit.IsSpawnedInGroups(name));
			}
		}

		[Fact]
		public void ResetBringsTheUnitBackAboveTheScreen()
		{
			GameUnitsHost.Scene();
			BaseUnit soldier = GameUnitsHost.Unit(UnitNameEnum.SOLDIER_2, 1, 0, 0);
			GameUnitsHost.Frames(0.1f);
			// After death and three seconds, Reset restores 14 life, the collider and white
			// colour. It places the unit at y 520 with x within ±288 and the spawner's z.
			soldier.Die(null, null);
			GameUnitsHost.Frames(3);
			soldier.Reset();
			Assert.False(soldier.dead);
			Assert.Equal(14, soldier.Life);
			Assert.True(soldier.collider.enabled);
			Assert.Equal(Color.white, soldier.sprite.color);
			Vector3 pos = soldier.transform.position;
			Assert.Equal(520, pos.y, 3);
			Assert.InRange(pos.x, -288, 288);
			Assert.Equal(UnitSpawner.UNIT_Z, pos.z);
		}

		// A bunker gun with the player's item aims over the targeting time, turns with a moving
		// target, fires at its rate and its bullets hit until the unit dies.
		[Fact]
		public void GunAimsFollowsFiresAndKills()
		{
			GameUnitsHost.Scene();
			Gun gun = GameUnitsHost.Gun<Gun>(SlotEnum.MACHINE_GUN_L, 0);
			gun.bulletPrefab = GameUnitsHost.Bullet("bullet");
			BaseUnit soldier = GameUnitsHost.Unit(UnitNameEnum.SOLDIER_2, 1, 200, 0);
			GameUnitsHost.Frames(0.05f);
			// After the first frames the gun holds the item's values: 0.3 s between shots and 3
			// damage to infantry.
			Assert.Equal(0.3f, gun.shotFreq);
			Assert.Equal(3, gun.damageInfantry);

			int kills = GameManager.KillCount;
			gun.SetTarget(soldier.transform);
			// Half the targeting time turns the gun 8 to 20 degrees off up. After 0.5 s more it
			// points at the soldier within half a degree, measured from the bunker base with z
			// dropped.
			EngineLoop.Step(Crosshair.targetingTime / 2);
			float half = Vector3.Angle(Vector3.up, gun.transform.rotation * Vector3.up);
			Assert.InRange(half, 8, 20);
			GameUnitsHost.Frames(0.5f);
			Vector3 toTarget = soldier.transform.position - gun.bunkerBase.position;
			toTarget.z = 0;
			Assert.InRange(Vector3.Angle(toTarget, gun.transform.rotation * Vector3.up), 0, 0.5f);
			GameUnitsHost.Frames(0.5f);
			// Some shots have landed on the 14-life soldier by now; five hits of 3 are enough to
			// kill it within the next 2 s.
			Assert.InRange(soldier.Life, 1, 13);
			GameUnitsHost.Frames(2);
			Assert.True(soldier.dead);
			Assert.Equal(kills + 1, GameManager.KillCount);
		}

		[Fact]
		public void ShotsFollowShotFreqWithRecoilAndStopOnPauseOrClear()
		{
			GameUnitsHost.Scene();
			Gun gun = GameUnitsHost.Gun<Gun>(SlotEnum.MACHINE_GUN_L, 0);
			gun.bulletPrefab = GameUnitsHost.Bullet("bullet");
			GameUnitsHost.Frames(0.05f);
			gun.SetTarget(new Vector3(0, 400, 0));
			GameUnitsHost.Frames(Crosshair.targetingTime + 0.05f);
			Func<float, int> shots = seconds =>
			{
				int n = 0;
				for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++)
				{
					SoundManager.LastAudioSource = null;
					EngineLoop.Step(1f / 60);
					if (Sound() == "hmg_l")
					{
						n++;
						Assert.InRange(gun.barrel.transform.localPosition.y, 9.9f, 11);
					}
				}
				return n;
			};
			// At 0.3 s per shot, 3 s gives about 10 shots.
			Assert.InRange(shots(3), 9, 11);
			ParticleSystem[] flashes = gun.flash.GetComponentsInChildren<ParticleSystem>();
			Assert.Equal(5, flashes.Length);
			Assert.Contains(flashes, p => p.isPlaying);
			// Pausing stops shots and freezes a flying bullet. After unpausing, 0.6 s gives 1 to 3
			// shots, and ClearTarget returns the barrel to 20 and stops firing.
			gun.Pause();
			Bullet flying = gun.bullets.First(b => b.gameObject.activeSelf);
			Vector3 at = flying.transform.position;
			Assert.Equal(0, shots(1));
			Assert.Equal(at, flying.transform.position);
			gun.Unpause();
			Assert.InRange(shots(0.6f), 1, 3);
			gun.ClearTarget();
			Assert.Equal(20, gun.barrel.transform.localPosition.y, 1);
			Assert.Equal(0, shots(1));
		}

		[Fact]
		public void AntiVehicleItemFiresRocketsThatHitEveryUnitAround()
		{
			GameUnitsHost.Scene();
			Bullet rocket = GameUnitsHost.Bullet("bullet_vehicle");
			// With the rocket listed and anti_vehicle_gun equipped, the first frames swap the
			// gun's bullet prefab for the rocket.
			new GameObject("Weapons").AddComponent<WeaponPrefabs>().prefabs = new[] { rocket.gameObject };
			PlayerInfo.EquipItem("anti_vehicle_gun", SlotEnum.MACHINE_GUN_C);
			Gun gun = GameUnitsHost.Gun<Gun>(SlotEnum.MACHINE_GUN_C, 0);
			gun.bulletPrefab = GameUnitsHost.Bullet("bullet");
			BaseUnit tank = GameUnitsHost.Unit(UnitNameEnum.TANK_1, 1, 0, 0);
			BaseUnit close = GameUnitsHost.Unit(UnitNameEnum.TANK_1, 2, 6, 0);
			BaseUnit soldier = GameUnitsHost.Unit(UnitNameEnum.SOLDIER_5, 3, -6, 0);
			GameUnitsHost.Frames(0.05f);
			Assert.Same(rocket, gun.bulletPrefab);
			gun.SetTarget(tank.transform);
			// Steps until the first hit lands or two seconds pass. The rocket takes 10 from the
			// target and from the tank 6 away, and the soldier nearby is hurt too.
			for (int i = 0; i < 120 && tank.Life == 120; i++)
			{
				EngineLoop.Step(1f / 60);
			}
			Assert.Equal(new[] { 110, 110, 28 }, new[] { tank.Life, close.Life, soldier.Life });
		}

		// The flame gun fills its tank, sweeps, burns the units in its flames once per hurt
		// time until they die, then reloads and tells it is ready.
		[Fact]
		public void FlameGunSweepsBurnsAndReloads()
		{
			GameUnitsHost.Scene();
			FlameGun gun = GameUnitsHost.FlameGun<FlameGun>(SlotEnum.SPECIAL_WEAPON_L, -100, out Reloading reloading);
			BaseUnit soldier = GameUnitsHost.Unit(UnitNameEnum.SOLDIER_5, 1, -100, -200);
			GameUnitsHost.Frames(0.05f);
			// AutoShoot starts the flames and turns on every collider, and CanAutoShoot stays
			// false until the reload ends.
			Assert.True(gun.CanAutoShoot);
			gun.AutoShoot();
			Assert.True(gun.flames.isPlaying);
			Assert.All(gun.colliders, c => Assert.True(c.enabled));
			Assert.False(gun.CanAutoShoot);

			int kills = GameManager.KillCount;
			// The soldier enters two flame colliders but still burns once per hurt time. It has 20
			// life at 0.5 s, is dead by 1.7 s, and the burning queue is then empty.
			soldier.activity.OnCollisionEnter(gun.colliders[0].gameObject);
			soldier.activity.OnCollisionEnter(gun.colliders[1].gameObject);
			GameUnitsHost.Frames(0.5f);
			Assert.Equal(20, soldier.Life);
			GameUnitsHost.Frames(1.2f);
			Assert.True(soldier.dead);
			Assert.Equal(kills + 1, GameManager.KillCount);
			Assert.Empty(gun.burningQueue);

			int frames = 0;
			// Steps until the reload indicator shows, capped at 600 frames. That happens 2 to 4 s
			// in, with the soldier at the burnt colour and the flames off.
			while (!reloading.gameObject.activeSelf && frames++ < 600)
			{
				EngineLoop.Step(1f / 60);
			}
			Assert.InRange(Time.time, 2, 4);
			Assert.Equal(BaseUnit.burntColor.r, soldier.sprite.color.r, 2);
			Assert.False(gun.flames.isPlaying);
			// 1.5 s into the reload the bar is about half full, so the reload takes about 3 s.
			// When the indicator hides, flame_ready has just played.
			GameUnitsHost.Frames(1.5f);
			Assert.InRange(reloading.bar.localScale.x, 0.4f, 0.6f);
			Assert.All(gun.colliders, c => Assert.False(c.enabled));
			while (reloading.gameObject.activeSelf && frames++ < 1200)
			{
				SoundManager.LastAudioSource = null;
				EngineLoop.Step(1f / 60);
			}
			Assert.Equal("flame_ready", Sound());
			Assert.True(gun.CanAutoShoot);
		}

		[Fact]
		public void BurningHitsOncePerHurtTimeOnlyWhileInTheFlames()
		{
			GameUnitsHost.Scene();
			FlameGun gun = GameUnitsHost.FlameGun<FlameGun>(SlotEnum.SPECIAL_WEAPON_L, -100, out _);
			BaseUnit tank = GameUnitsHost.Unit(UnitNameEnum.TANK_1, 1, -100, -200);
			BaseUnit soldier = GameUnitsHost.Unit(UnitNameEnum.SOLDIER_5, 2, -100, -200);
			soldier.parent = tank;
			GameUnitsHost.Frames(0.05f);
			gun.AutoShoot();
			// Two collisions with the tank still burn it only once: 120 - 10 = 110 after 1.1 s.
			// Uncollide stops the burn, pausing stops both flames and damage, and StopShoot stops
			// damage too.
			gun.Collide(tank);
			gun.Collide(tank);
			gun.Collide(soldier);
			GameUnitsHost.Frames(1.1f);
			Assert.Equal(110, tank.Life);
			Assert.Equal(30, soldier.Life);
			gun.Uncollide(tank);
			GameUnitsHost.Frames(0.5f);
			Assert.Equal(110, tank.Life);

			gun.Collide(tank);
			gun.Pause();
			Assert.False(gun.flames.isPlaying);
			GameUnitsHost.Frames(0.5f);
			Assert.Equal(110, tank.Life);
			gun.Unpause();
			Assert.True(gun.flames.isPlaying);
			gun.StopShoot();
			GameUnitsHost.Frames(0.5f);
			Assert.Equal(110, tank.Life);
		}

		// A sound's source plays its blank one-second clip and is reused only after it stops.
		[Fact]
		public void SoundSourceIsReusedOnlyAfterItsClipStops()
		{
			EngineLoop.Reset();
			// Two plays of one sound take different sources while the first is still playing. 21
			// steps of 0.05 s (1.05 s) pass the one-second clip, so the next sound reuses the
			// first source.
			SoundManager.SetEnabled(true);
			SoundManager.PlaySound("hmg_l");
			AudioSource first = SoundManager.LastAudioSource;
			SoundManager.PlaySound("hmg_l");
			Assert.NotSame(first, SoundManager.LastAudioSource);
			EngineLoop.Run(21, 0.05f);
			SoundManager.PlaySound("click");
			Assert.Same(first, SoundManager.LastAudioSource);
		}

		[Fact]
		public void OldFlameGunSweepsBurnsAndReloads()
		{
			GameUnitsHost.Scene();
			FlameGunOld gun = GameUnitsHost.FlameGun<FlameGunOld>(SlotEnum.SPECIAL_WEAPON_R, 100, out Reloading reloading);
			BaseUnit soldier = GameUnitsHost.Unit(UnitNameEnum.SOLDIER_1, 1, 100, -200);
			GameUnitsHost.Frames(0.05f);
			// The old flame gun plays flame_gun_1 and kills a soldier in its third collider within
			// 0.5 s. While reloading it cannot shoot, and 3.1 s later the indicator is hidden and
			// it is ready again.
			gun.AutoShoot();
			Assert.Equal("flame_gun_1", Sound());
			soldier.activity.OnCollisionEnter(gun.colliders[2].gameObject);
			GameUnitsHost.Frames(0.5f);
			Assert.True(soldier.dead);
			int frames = 0;
			while (!reloading.gameObject.activeSelf && frames++ < 600)
			{
				EngineLoop.Step(1f / 60);
			}
			Assert.False(gun.flames.isPlaying);
			Assert.False(gun.CanAutoShoot);
			GameUnitsHost.Frames(3.1f);
			Assert.False(reloading.gameObject.activeSelf);
			Assert.True(gun.CanAutoShoot);
		}
	}
}
