/*
 * Exercises WeaponHelper for each weapon type on cars built straight into a fresh map: mounting
 * and levels, opening when a target enters the zone collider, hitting what is in the AttackArea on
 * a cooldown or once per entry, animation triggers, effects and sounds, and stopping on death.
 * Each weapon has two colliders, the zone on the helper object and the AttackArea under WeaponObj,
 * and the tests touch them in that order. Placements such as 1F:1 are CarStuffTemplate keys and
 * also the names of the mounted objects; an A1 enemy starts at 80 HP.
 */
using UnityEngine;
using Xunit;

public class WeaponTests
{
	[Fact]
	public void HostCarMountsEquippedWeaponsAtSavedLevels()
	{
		GameWorldMap map = World.NewMap();
		// The level is saved before the car is created, so the car reads it when it mounts W201.
		CarStuffsHelper.SetLevel("W201", 2);
		CarHost car = World.Host(map);
		// 100 x 1.0 + W101 20 x 2 + W201 (level 2) 25 x 2 + W301 10; power 50 + 10 x 2 + 20 x 2 + 25
		Assert.Equal(200, car.HP);
		Assert.Equal(135, car.Power);
		WeaponHelper front = World.Weapon(car, "1F:1");
		Assert.Equal(new Vector3(0, 0.5f, 2.5f), front.transform.localPosition);
		// WeaponObj's y of 0.3 matches the first part of 1F:1's Trans field, as read in the config
		// tests.
		Assert.Equal(new Vector3(0, 0.3f, 1.5f), front.WeaponObj.transform.localPosition);
		Assert.Equal(2, World.Weapon(car, "1R:1").WeaponLevel);

		// Switching the front and rear to set 2 removes 1F:1 and brings HP to 180; levelling the
		// front adds 10 HP and 25 power.
		car.RefreshWeapon(2, "FR");
		Assert.Null(YHUtils.FindGameObjectByName(car.gameObject, "1F:1"));
		Assert.Equal(180, car.HP);
		car.AddWeaponLevelFront();
		Assert.Equal(190, car.HP);
		Assert.Equal(160, car.Power);

		// The front spikes hit with level 2's AP, the rear with level 1's.
		CarAI enemy = World.Enemy(map, 0);
		Engine.Touch(World.Body(enemy), World.Area(car, "1F:2"));
		// 80 falls to 40 from the front's level 2 hit, then to 10 from the rear's 30.
		Assert.Equal(40, enemy.HP);
		Engine.Touch(World.Body(enemy), World.Area(car, "1B:2"));
		Assert.Equal(10, enemy.HP);
	}

	[Fact]
	public void T1HitsEveryCDAndClosesAfterResumeTime()
	{
		GameWorldMap map = World.NewMap();
		CarHost car = World.Host(map);
		CarAI enemy = World.Enemy(map, 0);
		CarAI other = World.Enemy(map, 0);
		// Two enemies share the zone, so the weapon stays open until both have left.
		Engine.Touch(World.Body(enemy), World.Zone(car, "1F:1"));
		Engine.Touch(World.Body(other), World.Zone(car, "1F:1"));
		Assert.True(World.Weapon(car, "1F:1").Open);
		Assert.Equal("attackOn", World.LastTrigger(car, "1F:1"));
		Engine.Touch(World.Body(enemy), World.Area(car, "1F:1"));
		// With W101's 0.5 s CD, the first hit lands between 0.45 and 0.55 s and the next 0.5 s
		// later, 10 each.
		Engine.Run(0.45f);
		Assert.Equal(80, enemy.HP);
		Engine.Run(0.1f);
		Assert.Equal(70, enemy.HP);
		Engine.Run(0.5f);
		Assert.Equal(60, enemy.HP);

		Engine.Untouch(World.Body(enemy), World.Area(car, "1F:1"));
		Engine.Untouch(World.Body(enemy), World.Zone(car, "1F:1"));
		// After the last target leaves, the weapon closes between 0.9 and 1.1 s later and fires
		// attackOff.
		Engine.Run(1.1f);
		Assert.True(World.Weapon(car, "1F:1").Open);
		Engine.Untouch(World.Body(other), World.Zone(car, "1F:1"));
		Engine.Run(0.9f);
		Assert.True(World.Weapon(car, "1F:1").Open);
		Engine.Run(0.2f);
		Assert.False(World.Weapon(car, "1F:1").Open);
		Assert.Equal("attackOff", World.LastTrigger(car, "1F:1"));
	}

	[Fact]
	public void KilledTargetDiesStopsItsWeaponsAndTakesNoMoreHits()
	{
		GameWorldMap map = World.NewMap();
		CarHost car = World.Host(map);
		CarAI enemy = World.Enemy(map, 0);
		// At 15 HP, the second hit of 10 kills; HP stops at 0, and the dead car's weapons are
		// disabled and closed.
		enemy.HP = 15;
		Engine.Touch(World.Body(enemy), World.Zone(car, "1F:1"));
		Engine.Touch(World.Body(enemy), World.Area(car, "1F:1"));
		Engine.Run(1.1f);
		Assert.True(enemy.die);
		Assert.Equal(0, enemy.HP);
		Assert.False(World.Weapon(enemy, "2L:1").enabled);
		Assert.False(World.Weapon(enemy, "2L:1").Open);
		Engine.Run(1.1f);
		// Its target dead, the player's weapon closes after the resume time.
		Assert.False(World.Weapon(car, "1F:1").Open);
	}

	[Fact]
	public void T2ReadiesAttacksWithEffectsAndClosesOnAKill()
	{
		GameWorldMap map = World.NewMap();
		CarHost car = World.Host(map);
		CarAI enemy = World.Enemy(map, -3);
		// The enemy is at x -3, on the left. A T2 readies on zone entry after a frame, attacks at
		// once on area entry and hits 12 by 0.55 s, with the fire effect, the hit effect and
		// looping sound 2001.
		Engine.Touch(World.Body(enemy), World.Zone(car, "1L:1"));
		Engine.Frame();
		Assert.Equal("readyOn", World.LastTrigger(car, "1L:1"));
		Engine.Touch(World.Body(enemy), World.Area(car, "1L:1"));
		Assert.Equal("attackOn", World.LastTrigger(car, "1L:1"));
		Engine.Run(0.55f);
		Assert.Equal(68, enemy.HP);
		WeaponHelper helper = World.Weapon(car, "1L:1");
		Assert.NotNull(YHUtils.FindGameObjectByName(YHUtils.FindGameObjectByName(helper.WeaponObj, "FirePos02"), "fire_01"));
		Assert.NotNull(YHUtils.FindGameObjectByName(enemy.gameObject, "hit_02"));
		Assert.True(SampleSound2D.IsEffectPlaying("2001"));

		CarAI other = World.Enemy(map, -3);
		Engine.Touch(World.Body(other), World.Area(car, "1L:1"));
		// The second enemy leaves before the next hit, so only the first takes it (68 to 56).
		Engine.Untouch(World.Body(other), World.Area(car, "1L:1"));
		Engine.Run(0.5f);
		Assert.Equal(56, enemy.HP);
		Assert.Equal(80, other.HP);

		// At 1 HP the next hit kills; the weapon closes, fires readyOff and stops the sound.
		enemy.HP = 1;
		Engine.Run(0.55f);
		Assert.True(enemy.die);
		Assert.False(helper.Open);
		Assert.Equal("readyOff", World.LastTrigger(car, "1L:1"));
		Assert.False(SampleSound2D.IsEffectPlaying("2001"));
	}

	[Fact]
	public void T3TurnsItsFlamesTowardTheTargetSide()
	{
		GameWorldMap map = World.NewMap();
		// Set 2 mounts a T3 at 1L:2. The rock is a collider with no car, and its contact changes
		// nothing, while the enemy takes 14.
		CarStuffsHelper.SetUsedLR(2);
		CarHost car = World.Host(map);
		CarAI enemy = World.Enemy(map, -3);
		Engine.Touch(World.Body(enemy), World.Zone(car, "1L:2"));
		Engine.Frame();
		Engine.Touch(World.Body(enemy), World.Area(car, "1L:2"));
		Collider rock = new GameObject("rock").AddComponent<MeshCollider>();
		Engine.Touch(rock, World.Zone(car, "1L:2"));
		Engine.Touch(rock, World.Area(car, "1L:2"));
		Engine.Run(0.55f);
		Engine.Untouch(rock, World.Area(car, "1L:2"));
		Engine.Untouch(rock, World.Zone(car, "1L:2"));
		Assert.Equal(66, enemy.HP);
		GameObject fire = YHUtils.FindGameObjectByName(YHUtils.FindGameObjectByName(World.Weapon(car, "1L:2").WeaponObj, "FirePos01"), "fire_02");
		// The flame faces 270 for a target on the left; moving the enemy to x 3 turns FirePos01's
		// second child to 90.
		Assert.Equal(270, fire.transform.localRotation.eulerAngles.y, 1);

		enemy.transform.position = new Vector3(3, 0, 0);
		Engine.Run(0.5f);
		Assert.Equal(90, fire.transform.parent.GetChild(1).localRotation.eulerAngles.y, 1);

		// The player's death stops its looping hit sound.
		Assert.True(SampleSound2D.IsEffectPlaying("2001"));
		car.BeAttacked(999, null, Vector3.zero, string.Empty, false);
		Assert.False(SampleSound2D.IsEffectPlaying("2001"));
	}

	[Fact]
	public void T100IsAlwaysOpenAndHitsOncePerEntryCDApart()
	{
		GameWorldMap map = World.NewMap();
		// Set 2 mounts a T100 at 1F:2, which is open with no target.
		CarStuffsHelper.SetUsedFR(2);
		CarHost car = World.Host(map);
		CarAI enemy = World.Enemy(map, 0);
		Assert.True(World.Weapon(car, "1F:2").Open);
		Collider area = World.Area(car, "1F:2");
		Engine.Touch(World.Body(enemy), area);
		Engine.Run(2);
		// One hit of 30 per entry, even after 2 s inside; re-entry hits again only when the CD has
		// passed since the last hit, so the immediate third entry does nothing.
		Assert.Equal(50, enemy.HP);
		Engine.Untouch(World.Body(enemy), area);
		Engine.Touch(World.Body(enemy), area);
		Assert.Equal(20, enemy.HP);
		Engine.Untouch(World.Body(enemy), area);
		Engine.Touch(World.Body(enemy), area);
		Assert.Equal(20, enemy.HP);

		CarStuffTemplate info = CarStuffTemplate.Tem("2F:2");
		string ap = info.Weapon.AP;
		// Tem hands back the table's record itself, so AP is changed only around Create and put
		// back at once. A zero-AP weapon never opens.
		info.Weapon.AP = "0";
		WeaponHelper idle = WeaponHelper.Create(enemy, info, 1);
		info.Weapon.AP = ap;
		Assert.False(idle.Open);
		idle.DisabledHelper();
		Assert.False(idle.enabled);
	}

	[Fact]
	public void T200OpensTowardTheEnemySideAndHitsOncePerEntry()
	{
		GameWorldMap map = World.NewMap();
		CarStuffsHelper.SetUsedLR(3);
		CarHost car = World.Host(map);
		// Set 3 mounts a T200 at 1L:3. With the enemy at x -5 it opens on zone entry, mirrored
		// with a negative x scale, and hits 25 once per area entry, placing hit_01 at HitPos.
		CarAI enemy = World.Enemy(map, -5);
		WeaponHelper helper = World.Weapon(car, "1L:3");
		Engine.Touch(World.Body(enemy), World.Zone(car, "1L:3"));
		Assert.True(helper.Open);
		Assert.True(helper.WeaponObj.transform.localScale.x < 0);
		Engine.Touch(World.Body(enemy), World.Area(car, "1L:3"));
		Assert.Equal(55, enemy.HP);
		Transform hit = YHUtils.FindGameObjectByName(car.gameObject, "hit_01").transform;
		Assert.Equal(YHUtils.FindGameObjectByNameInAllChildren(helper.WeaponObj, "HitPos").transform.position, hit.position);
		Engine.Run(2);
		Assert.Equal(55, enemy.HP);
		Engine.Untouch(World.Body(enemy), World.Area(car, "1L:3"));
		Engine.Touch(World.Body(enemy), World.Area(car, "1L:3"));
		Assert.Equal(30, enemy.HP);

		// For a target on the right, the 1R:3 weapon keeps a positive scale.
		enemy.transform.position = new Vector3(5, 0, 0);
		Engine.Touch(World.Body(enemy), World.Zone(car, "1R:3"));
		Assert.True(World.Weapon(car, "1R:3").WeaponObj.transform.localScale.x > 0);
	}

	[Fact]
	public void T230TurnsToTheNearestEnemyInRangeAndFiresEveryCD()
	{
		GameWorldMap map = World.NewMap();
		CarHost car = World.Host(map);
		CarAI enemy = World.Enemy(map, 5);
		CarAI far = World.Enemy(map, -30);
		// The car is turned to face +x, and only the enemy at x 5 is in the zone; the one at -30
		// is never hit.
		car.transform.rotation = Quaternion.Euler(0, 90, 0);
		Engine.Touch(World.Body(enemy), World.Zone(car, "1T:1"));
		Engine.Run(1.1f);
		Assert.Equal(72, enemy.HP);
		Assert.Equal(80, far.HP);
		// The turret's world yaw of 90 points at the enemy; once the enemy leaves the zone, firing
		// stops.
		Assert.Equal(90, World.Weapon(car, "1T:1").WeaponObj.transform.rotation.eulerAngles.y, 1);
		Engine.Untouch(World.Body(enemy), World.Zone(car, "1T:1"));
		Engine.Run(2);
		Assert.Equal(72, enemy.HP);
	}

	[Fact]
	public void T300HitsOnlyWhenTheAttackAnimationEventArrives()
	{
		GameWorldMap map = World.NewMap();
		// Set 2 mounts a T300 at 1T:2, whose hits come only from OnAttackEvent on WeaponObj. An
		// event before any attack is ignored.
		CarStuffsHelper.SetUsedT(2);
		CarHost car = World.Host(map);
		CarAI enemy = World.Enemy(map, 0);
		WeaponHelper helper = World.Weapon(car, "1T:2");
		helper.WeaponObj.SendMessage("OnAttackEvent");
		Engine.Touch(World.Body(enemy), World.Zone(car, "1T:2"));
		Engine.Run(1.9f);
		// attackOn fires between 1.9 and 2.1 s after the zone entry.
		Assert.Null(World.LastTrigger(car, "1T:2"));
		Engine.Run(0.2f);
		Assert.Equal("attackOn", World.LastTrigger(car, "1T:2"));
		// An event sent to the helper's own object is not handled, one on WeaponObj hits 40, and a
		// repeat event within the same attack adds nothing.
		helper.gameObject.SendMessage("OnAttackEvent");
		Assert.Equal(80, enemy.HP);
		helper.WeaponObj.SendMessage("OnAttackEvent");
		Assert.Equal(40, enemy.HP);
		helper.WeaponObj.SendMessage("OnAttackEvent");
		Assert.Equal(40, enemy.HP);

		// An attack started on one car does not land on the car that took its place.
		CarAI other = World.Enemy(map, 0);
		Engine.Run(2);
		Engine.Untouch(World.Body(enemy), World.Zone(car, "1T:2"));
		Engine.Touch(World.Body(other), World.Zone(car, "1T:2"));
		helper.WeaponObj.SendMessage("OnAttackEvent");
		Assert.Equal(80, other.HP);
	}

	[Fact]
	public void EnemyWeaponsOpenOnlyForThePlayerAndTakeTheirBaseAP()
	{
		GameWorldMap map = World.NewMap();
		CarHost car = World.Host(map);
		CarAI enemy = World.Enemy(map, 0);
		CarAI other = World.Enemy(map, 0);
		WeaponHelper helper = World.Weapon(enemy, "2L:1");
		// A second enemy in an enemy weapon's zone does not open it.
		Engine.Touch(World.Body(other), World.Zone(enemy, "2L:1"));
		Engine.Run(0.1f);
		Assert.False(helper.Open);
		// The player's weapon zone ignores the enemy's box collider zone.
		Engine.Touch(World.Zone(enemy, "2L:1"), World.Zone(car, "1F:1"));
		Assert.False(World.Weapon(car, "1F:1").Open);

		// AddLevel leaves the enemy weapon at level 1, and InitAPByBase(50) sets the AP its hit on
		// the player uses.
		helper.AddLevel();
		helper.InitAPByBase(50);
		Assert.Equal(1, helper.WeaponLevel);
		Engine.Touch(World.Body(car), World.Zone(enemy, "2L:1"));
		Engine.Frame();
		Assert.True(helper.Open);
		Engine.Touch(World.Body(car), World.Area(enemy, "2L:1"));
		Engine.Run(0.55f);
		Assert.Equal(130, car.HP);

		// A newly created enemy weapon stays open while the player remains in its zone after the
		// other enemy leaves.
		Collider zone = WeaponHelper.Create(enemy, CarStuffTemplate.Tem("2R:3"), 1).GetComponent<Collider>();
		Engine.Touch(World.Body(car), zone);
		Engine.Touch(World.Body(other), zone);
		Engine.Untouch(World.Body(other), zone);
		Assert.True(zone.GetComponent<WeaponHelper>().Open);
	}
}
