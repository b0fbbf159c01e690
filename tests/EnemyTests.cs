/*
 * Play-through tests for enemies, dynamite, the duck companion and the horse. Helpers assemble
 * each object from named child GameObjects laid out as a level holds them, and Level builds the
 * player and UI that most tests need first. Each test activates its objects, advances frames with
 * Engine.Step or simulated seconds with Engine.Run, and fakes physics contacts by sending
 * OnTriggerEnter or OnCollisionEnter. It then asserts on positions, playing animations, counts of
 * spawned objects and the player's luck. Count and First search the whole scene, so objects
 * spawned earlier in the same test are counted too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

public class EnemyTests : SceneTest
{
	/// <summary>
	/// Sets the local position, so x and y are offsets from the parent when one is given.
	/// </summary>
	private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject go = Prefabs.Make(name, parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	private static int Count<T>() where T : Component { return Object.FindObjectsOfType(typeof(T)).Length; }

	private static T First<T>() where T : Component { return SceneUtils.FindObject<T>(); }

	/// <summary>
	/// Returns 1 when the turning body's right points along +x and -1 when it points along -x.
	/// </summary>
	private static int Facing(Component c) { return Math.Sign(c.transform.Find("BodyContainer").right.x); }

	/// <summary>
	/// Relies on the BodyContainer/Animations/name layout that Prefabs.Animations builds.
	/// </summary>
	private static bool Playing(Component c, string name) { return c.transform.Find("BodyContainer/Animations/" + name).GetComponent<Animation2D>().IsPlaying(); }

	/// <summary>
	/// The player with its AI borders, fly positions, drop point and knife throw point, and the level UI, activated,
	/// the hearts filled as the level's manager does on load.
	/// </summary>
	private static Player Level()
	{
		Player p = Prefabs.Player();
		// Gravity is off because these levels have no ground under the player, so it stays at y 0.
		p.rigidbody.useGravity = false;
		// Each border is a trigger box under the player, with the border component added by its
		// type.
		foreach (Type border in new[] { typeof(PlayerAIActivationBorder), typeof(PlayerAIDeActivationBorder) })
			Prefabs.Box(Make(border.Name, p.gameObject), true).gameObject.AddComponent(border);
		// Two fly positions, 1.5 to the left and right of the player and 1.5 up, are the spots the
		// duck's random flight is checked against.
		foreach (float x in new[] { -1.5f, 1.5f }) Make("FlyPosition", p.transform.Find("FlyPositions").gameObject, x, 1.5f).AddComponent<FlyPosition>();
		// The drop point (x 1), follow point and shoulder set here are the spots the duck tests
		// measure against.
		p.transform.Find("DalveDexDropPoint").localPosition = new Vector3(1, 0.5f, 0);
		p.transform.Find("FollowFlyPoint").localPosition = new Vector3(-1.5f, 1, 0);
		p.transform.Find("Shoulder").localPosition = new Vector3(0.2f, 0.5f, 0);
		DuckComponent ducking = p.GetComponent<DuckComponent>();
		// Both throw transforms are the right arm, so standing and ducking throws start from the
		// same place.
		ducking.knifeThrowTransform = ducking.duckKnifeThrowTransform = p.transform.Find("BodyContainer/RightArm");
		GameObject ui = Prefabs.LevelUI(p);
		p.gameObject.SetActive(true);
		ui.SetActive(true);
		// After this the tests expect GetLuck to read 10, and 9 after a single hit.
		First<HeartContainer>().ExpandHeartsTo(GameSettings.MAX_HEALTH);
		return p;
	}

	/// <summary>
	/// Tells the border that the given object's collider entered it, as if that object had crossed
	/// it.
	/// </summary>
	private static void Border<T>(Player p, Component entering) where T : Component { p.GetComponentInChildren<T>().SendMessage("OnTriggerEnter", entering.collider); }

	private static T Loot<T>(string name, bool gravity = true) where T : Component
	{
		GameObject go = Make(name);
		Prefabs.Body(go, gravity);
		Prefabs.Box(go, true);
		// The object is registered as a prefab, so it acts as the template that is dropped or
		// instantiated.
		return Engine.Prefab(go.AddComponent<T>());
	}

	/// <summary>
	/// An enemy as a level holds it: body, box, turning body with its animations, vital point and blinking
	/// sprite, sounds, blood, hat, loot, and its BodyControl. Built inactive.
	/// </summary>
	private static T Enemy<T>(string name, float x, params string[] animations) where T : Enemy
	{
		GameObject go = Make(name, null, x);
		Prefabs.Body(go);
		Prefabs.Box(go);
		GameObject body = Make("BodyContainer", go);
		body.AddComponent<BodyContainer>();
		Prefabs.Animations(body, animations, "ThrowingUp", "ThrowingDown", "GunFlash");
		Make("VitalPoint", body);
		Make("Sprite", body).AddComponent<SpriteRenderer>().gameObject.AddComponent<Blink2D>();
		GameObject sounds = Make("Sounds", go);
		foreach (string sound in new[] { "OnDeathSound", "OnHitSound" }) Prefabs.Sound(sound, SoundType.FX, sounds);
		Make("Blood", go).AddComponent<BloodSpawner>().bloodDrop = Prefabs.Thing("BloodDrop").rigidbody;
		Prefabs.Animation("Splat", Make("BloodSplats", go), false).transform.parent.gameObject.AddComponent<BloodSplats>();
		GameObject hat = Make("HatSprite", go);
		Prefabs.Body(hat, true);
		Prefabs.Box(hat).gameObject.AddComponent<SpriteRenderer>().gameObject.AddComponent<Hat>();
		DropContainer loot = Make("Loot", go).AddComponent<DropContainer>();
		loot.moneyDrop = Loot<MoneyDrop>("Coin");
		loot.heartDrop = Loot<HeartDrop>("Heart");
		(loot.maxGoldDropped, loot.minGoldDropped) = (4, 2);
		go.AddComponent<BodyControl>();
		go.AddComponent<AITurnComponent>();
		return go.AddComponent<T>();
	}

	private static readonly string[] ShooterAnimations = { "Shooting", "GunFlash", "InBetweenActionAnimation", "Reloading", "IdleInActive",
		"Standing-Shooting", "Walking-Idle", "Standing-Idle", "Standing-Reload", "Standing-Reloading" };

	/// <summary>The enemy's revolver in its turning body, firing enemy bullets.</summary>
	private static void Revolver(Enemy enemy)
	{
		GameObject revolver = Make("Revolver", enemy.transform.Find("BodyContainer").gameObject);
		EnemyShootComponent shooter = revolver.AddComponent<EnemyShootComponent>();
		shooter.onShootSound = Prefabs.Sound("ShootSound", SoundType.FX, revolver);
		shooter.onReloadDoneSound = Prefabs.Sound("ReloadDoneSound", SoundType.FX, revolver);
		Make("Gun", revolver).AddComponent<Gun>().bulletPrefab = Prefabs.BulletPrefab<EnemyBullet>("EnemyBullet");
	}

	private static ShootEnemy Shooter(float x)
	{
		// Only ShootEnemy gets a shell spawner, and the shells it leaves are counted by name in
		// the reload test.
		ShootEnemy enemy = Enemy<ShootEnemy>("ShootEnemy", x, ShooterAnimations);
		Revolver(enemy);
		enemy.gameObject.AddComponent<BulletShellSpawner>().bulletShell = Prefabs.Thing("BulletShell");
		return enemy;
	}

	[Fact]
	public void AnEnemyWakesPastTheActivationBorderWalksAndTurnsToThePlayerAndSleepsPastTheDeactivationBorder()
	{
		Player p = Level();
		ShootEnemy enemy = Shooter(6);
		enemy.gameObject.AddComponent<AIMoveComponent>();
		enemy.gameObject.SetActive(true);
		// Two frames let the new objects start before the border is crossed.
		Engine.Step(2);
		Border<PlayerAIActivationBorder>(p, enemy);
		// No shot within 0.4 seconds of waking. By 0.6 seconds the enemy, standing at x 6 with the
		// player at 0, faces -x, walks -x and has fired once.
		Engine.Run(0.4f);
		Assert.Equal(0, Count<EnemyBullet>());
		Engine.Run(0.2f);
		Assert.Equal((-1, -1, 1), (Facing(enemy), Math.Sign(enemy.rigidbody.velocity.x), Count<EnemyBullet>()));

		// With the player now to its right, the enemy must turn and walk toward +x.
		p.transform.position = new Vector3(12, 0, 0);
		Engine.Step(2);
		Assert.Equal((1, 1), (Facing(enemy), Math.Sign(enemy.rigidbody.velocity.x)));

		Border<PlayerAIDeActivationBorder>(p, enemy);
		Assert.False(enemy.IsActivated());
		int fired = Count<EnemyBullet>();
		// After crossing the deactivation border the enemy fires no more for two seconds and plays
		// IdleInActive.
		Engine.Run(2f);
		Assert.Equal(fired, Count<EnemyBullet>());
		Assert.True(Playing(enemy, "IdleInActive"));
	}

	[Fact]
	public void AShootingEnemyEmptiesItsGunReloadsAndFiresAgainAndItsBulletHurtsThePlayer()
	{
		Player p = Level();
		ShootEnemy enemy = Shooter(5);
		enemy.gameObject.SetActive(true);
		enemy.Activate();
		// Six shots in 2.3 seconds empty the gun. For the next 1.4 seconds no shot is fired while
		// it reloads, five shells lie in the scene, and the seventh shot follows within 0.4
		// seconds.
		Engine.Run(2.3f);
		Assert.Equal(6, Count<EnemyBullet>());
		Engine.Run(1.4f);
		Assert.Equal(6, Count<EnemyBullet>());
		Assert.Equal(5, Engine.Objects.Count(o => o.name == "BulletShell(Clone)"));
		Engine.Run(0.4f);
		Assert.Equal(7, Count<EnemyBullet>());

		EnemyBullet bullet = First<EnemyBullet>();
		bullet.SendMessage("OnTriggerEnter", p.collider);
		Engine.Step();
		// A destroyed Unity object compares as false, so this checks the bullet was removed on
		// hitting the player.
		Assert.False(bullet);
		Assert.Equal(9, p.GetLuck());
	}

	/// <summary>The barrel (activator and bullet stop) holding the enemy, its luck trigger and the spot it pops out to.</summary>
	private static ShootEnemyBarrel BarrelEnemy(float x)
	{
		GameObject barrel = Make("Barrel", null, x);
		Prefabs.Box(barrel, true);
		barrel.AddComponent<Barrel>();
		ShootEnemyBarrel enemy = Enemy<ShootEnemyBarrel>("BarrelEnemy", 0, ShooterAnimations);
		// The enemy is a child of the barrel. That is why the tests use enemy.transform.parent for
		// borders, shots and the barrel's destruction.
		enemy.transform.parent = barrel.transform;
		enemy.gameObject.SetActive(true);
		// The pop-out spot is 1.5 above the barrel, which is the y the test expects when the enemy
		// is out.
		enemy.outsideBarrel = Make("OutsideBarrel", barrel, 0, 1.5f).transform;
		Prefabs.Box(Make("LuckTrigger", enemy.gameObject), true).gameObject.AddComponent<LuckTrigger>();
		Revolver(enemy);
		barrel.AddComponent<EnemyActivator>().enemyToActivate = enemy;
		barrel.SetActive(true);
		return enemy;
	}

	private static PlayerBullet ShotAt(Player p, Component target)
	{
		// Spawns the player's own bullet at the target and delivers the contact both ways. The
		// returned bullet is true while it exists and false once it has been destroyed, so callers
		// assert whether the shot was stopped.
		PlayerBullet bullet = (PlayerBullet)Object.Instantiate(p.GetGun().bulletPrefab, target.transform.position, Quaternion.identity);
		target.SendMessage("OnTriggerEnter", bullet.collider);
		bullet.SendMessage("OnTriggerEnter", target.collider);
		Engine.Step();
		return bullet;
	}

	[Fact]
	public void TheBarrelEnemyStaysInUntilAnUnluckyRollThenPopsOutToShootHidesToReloadOrSleepAndDiesWithItsBarrel()
	{
		Player p = Level();
		ShootEnemyBarrel enemy = BarrelEnemy(5);
		// The player entering the luck trigger is what makes the enemy roll the player's luck.
		void Roll() { enemy.GetComponentInChildren<LuckTrigger>().SendMessage("OnTriggerEnter", p.collider); }
		Engine.Step(2);
		Border<PlayerAIActivationBorder>(p, enemy.transform.parent);
		Engine.Run(1f);
		// With full luck the roll leaves the enemy inside at y 0 and asleep, and a player shot at
		// the barrel is not stopped.
		Roll();
		Engine.Run(1f);
		Assert.Equal(0f, enemy.transform.position.y);
		Assert.False(enemy.IsActivated());
		Assert.True(ShotAt(p, enemy.transform.parent));

		// Zero luck makes the following rolls unlucky.
		p.GetComponentInChildren<LuckComponent>().SetLuck(0);
		Roll();
		Engine.Run(0.2f);
		// Deactivated 0.2 seconds after the roll, before it pops out. Neither that roll nor a
		// later one while asleep brings it out or makes it shoot.
		Border<PlayerAIDeActivationBorder>(p, enemy.transform.parent);
		Engine.Run(1f);
		Assert.Equal((0f, 0), (enemy.transform.position.y, Count<EnemyBullet>()));
		Roll();
		Engine.Run(1f);
		Assert.Equal((0f, 0), (enemy.transform.position.y, Count<EnemyBullet>()));
		Border<PlayerAIActivationBorder>(p, enemy.transform.parent);
		// Waking again after the unlucky roll brings it out to y 1.5 with its collider on, and it
		// has fired once. A shot at the barrel is now stopped.
		Engine.Run(1.1f);
		Assert.Equal(1.5f, enemy.transform.position.y, 2);
		Assert.Equal((true, 1), (enemy.collider.enabled, Count<EnemyBullet>()));
		Assert.False(ShotAt(p, enemy.transform.parent));

		// After emptying the gun it hides to reload, at y 0 with its collider off. A roll during
		// the reload does not bring it out early; it pops out again after about 1.5 seconds and
		// fires its seventh shot.
		Engine.Run(2.5f);
		Assert.Equal(6, Count<EnemyBullet>());
		Assert.Equal(0f, enemy.transform.position.y, 2);
		Assert.False(enemy.collider.enabled);
		Roll();
		Engine.Run(0.6f);
		Assert.Equal(0f, enemy.transform.position.y, 2);
		Engine.Run(0.9f);
		Assert.Equal(7, Count<EnemyBullet>());
		Assert.Equal(1.5f, enemy.transform.position.y, 2);

		GameObject barrel = enemy.transform.parent.gameObject;
		// A killing hit on the enemy removes the barrel as well and drops 2 to 4 coins.
		enemy.OnHit(1.5f, 5);
		Engine.Run(1.1f);
		Assert.False(barrel);
		Assert.InRange(Count<MoneyDrop>(), 2, 4);
	}

	[Fact]
	public void TheShieldEnemyFlipsItsTableWhichStopsBulletsShootsOverItAndPutsItAwayWhenAsleep()
	{
		Player p = Level();
		ShootEnemyShield enemy = Enemy<ShootEnemyShield>("ShieldEnemy", 5, ShooterAnimations);
		GameObject holding = Make("HoldingShield", enemy.transform.Find("BodyContainer").gameObject);
		Revolver(enemy);
		GameObject table = Make("Table", enemy.gameObject);
		// The table stays off until activation; before that the enemy shows its HoldingShield
		// child.
		table.SetActive(false);
		GameObject top = Make("TableTop", table);
		Prefabs.Box(top, true);
		top.AddComponent<TriggerAndCollisionListener>();
		Make("Splinters", top).AddComponent<ParticleSystem>();
		enemy.shield = table.AddComponent<EnemyShield>();
		enemy.shield.tableBottles = new[] { Make("Bottle", top).AddComponent<TableBottle>() };
		enemy.gameObject.SetActive(true);
		Engine.Step(2);
		Assert.Equal((true, false), (holding.activeSelf, table.activeSelf));
		enemy.Activate();
		// Within 0.6 seconds of waking, the enemy swaps holding for the table and the bottles are
		// detached to the scene root. A second later the top has turned to 270 degrees and stops
		// the player's bullet, with no enemy shot yet.
		Engine.Run(0.6f);
		Assert.Equal((false, true), (holding.activeSelf, table.activeSelf));
		Assert.Null(enemy.shield.tableBottles[0].transform.parent);
		Engine.Run(1f);
		Assert.Equal(270f, top.transform.localEulerAngles.z, 1);
		Assert.False(ShotAt(p, top.transform));
		Assert.Equal(0, Count<EnemyBullet>());

		// 2.5 seconds later the top is back at 0 degrees and the enemy has shot once over it.
		Engine.Run(2.5f);
		Assert.Equal(0f, top.transform.localEulerAngles.z, 1);
		Assert.Equal(1, Count<EnemyBullet>());

		// Going to sleep puts the table away within 0.6 seconds and stops the shooting.
		enemy.Deactivate();
		Engine.Run(0.6f);
		Assert.Equal((true, false), (holding.activeSelf, table.activeSelf));
		int fired = Count<EnemyBullet>();
		Engine.Run(1f);
		Assert.Equal(fired, Count<EnemyBullet>());
	}

	private static T Thrower<T>(float x, SpecialItem item) where T : ThrowEnemyUpDown
	{
		T enemy = Enemy<T>("Thrower", x, "ThrowingUp", "ThrowingDown", "InBetweenActionAnimation", "IdleInActive");
		// The throw points sit 1 above and 0.5 below the enemy's origin, which are the two heights
		// the knife test expects.
		enemy.specialItemThrowUpTransform = Make("ThrowUp", enemy.gameObject, 0, 1).transform;
		enemy.specialItemThrowDownTransform = Make("ThrowDown", enemy.gameObject, 0, -0.5f).transform;
		enemy.throwItemPrefab = item;
		enemy.gameObject.SetActive(true);
		return enemy;
	}

	[Fact]
	public void TheUpDownThrowerThrowsKnivesHighAndLowAtThePlayerOnItsOwn()
	{
		Level();
		// Without gravity a thrown knife keeps the height it was thrown from.
		Knife knife = Loot<Knife>("Knife", false);
		knife.throwDistance = 8;
		Thrower<ThrowEnemyUpDown>(5, knife).Activate();
		Engine.Run(8f);
		// Filtering on the "(Clone)" name leaves out the knife template itself.
		Knife[] knives = SceneUtils.FindObjects<Knife>().Where(k => k.name == "Knife(Clone)").ToArray();
		Assert.Equal(4, knives.Length);
		Assert.All(knives, k => Assert.True(k.rigidbody.velocity.x < 0));
		// Over eight seconds four knives fly at the player on its left, at both the low and the
		// high height.
		Assert.Equal(new[] { -0.5f, 1f }, knives.Select(k => k.transform.position.y).Distinct().OrderBy(y => y));
	}

	[Fact]
	public void TheArcThrowerLobsItsAxeOntoThePlayerOnlyWhenOnScreen()
	{
		Player p = Level();
		GameObject axe = Make("Axe");
		Prefabs.Body(axe, true);
		Prefabs.Box(axe);
		axe.AddComponent<ThrowInArcComponent>();
		ThrowItemInArc prefab = Engine.Prefab(axe.AddComponent<ThrowItemInArc>());
		Thrower<ThrowEnemyArc>(-5, prefab).Activate();
		// The thrower at x 30 is the off-screen one, and only the one at x -5 may throw.
		Thrower<ThrowEnemyArc>(30, prefab).Activate();
		// Steps at most 120 frames, stopping once the first axe exists.
		for (int i = 0; i < 120 && Count<ThrowItemInArc>() == 0; i++) Engine.Step();
		ThrowItemInArc thrown = First<ThrowItemInArc>();
		Assert.Equal(1, Count<ThrowItemInArc>());
		Assert.Equal(-5f, thrown.transform.position.x, 0);
		// One second later the axe has come down on the player at (0, 0). Colliding with the
		// player removes it and costs one luck.
		Engine.Run(1f);
		Assert.Equal(0f, thrown.transform.position.x, 0);
		Assert.Equal(0f, thrown.transform.position.y, 0);
		thrown.SendMessage("OnCollisionEnter", new Collision(p.collider));
		Engine.Step();
		Assert.False(thrown);
		Assert.Equal(9, p.GetLuck());
	}

	/// <summary>A dynamite of type T as its prefab holds it, with these sprites, not yet a prefab.</summary>
	private static T Bomb<T>(params string[] sprites) where T : Dynamite
	{
		GameObject go = Make(typeof(T).Name);
		Prefabs.Body(go, true);
		Prefabs.Box(go);
		foreach (string sprite in sprites.Append("Sprite")) Make(sprite, go).AddComponent<SpriteRenderer>();
		Prefabs.Animation("Explosion", go, false);
		Prefabs.Sound("ExplosionSound", SoundType.FX, go);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The tests take the collider turning into a trigger as the sign that the dynamite has
	/// exploded.
	/// </summary>
	private static bool Exploded(Dynamite bomb) { return bomb.collider.isTrigger; }

	[Fact]
	public void EnemyDynamiteThrownAtThePlayerExplodesOnThePlayerOrTheGroundAndHurtsOnce()
	{
		Player p = Level();
		TestThrowGrenades thrower = Make("Thrower", null, 6).AddComponent<TestThrowGrenades>();
		thrower.dynamite = Engine.Prefab(Bomb<EnemyDynamite>());
		thrower.target = p.transform;
		thrower.gameObject.SetActive(true);
		// The first bomb exists after about two seconds. Two seconds later it has come to rest
		// near x 2 on the ground line.
		Engine.Run(2.02f);
		EnemyDynamite bomb = First<EnemyDynamite>();
		Engine.Run(2f);
		Assert.Equal(2f, bomb.transform.position.x, 0);
		Assert.Equal(0f, bomb.transform.position.y, 0);

		// Colliding with the player sets it off. The blast touching the player's body and then,
		// 0.6 seconds later, the feet costs only one luck, and the bomb is gone half a second
		// after that.
		bomb.SendMessage("OnCollisionEnter", new Collision(p.collider));
		Assert.True(Exploded(bomb));
		bomb.SendMessage("OnTriggerEnter", p.collider);
		Engine.Run(0.6f);
		bomb.SendMessage("OnTriggerEnter", p.GetFeetCollider());
		Assert.Equal(9, p.GetLuck());
		Engine.Run(0.5f);
		Assert.False(bomb);

		// The second bomb explodes on touching the ground just as it does on the player.
		EnemyDynamite second = First<EnemyDynamite>();
		Assert.False(Exploded(second));
		second.SendMessage("OnCollisionEnter", new Collision(Prefabs.Box(Make("Ground")).gameObject.AddComponent<Ground>().collider));
		Assert.True(Exploded(second));
	}

	[Fact]
	public void RollingDynamiteRollsToItsTargetAndExplodesThereBreakingTheGroundOrOnThePlayerOnTheWay()
	{
		Player p = Level();
		RollingDynamite prefab = Engine.Prefab(Bomb<RollingDynamite>("standing", "rolling"));
		prefab.rigidbody.useGravity = false;
		BreakableGround ground = Make("BreakableGround", null, 2).AddComponent<BreakableGround>();
		ground.gameObject.SetActive(true);
		RollingDynamite toGround = (RollingDynamite)Object.Instantiate(prefab, new Vector3(5, 0, 0), Quaternion.identity);
		RollingDynamite toPlayer = (RollingDynamite)Object.Instantiate(prefab, new Vector3(-5, 0, 0), Quaternion.identity);
		toGround.SetRollTarget(ground);
		toPlayer.RollToPlayer();
		toGround.DoAction();
		toPlayer.DoAction();
		Engine.Run(0.5f);
		// After half a second each bomb has moved 1.5 toward its target: from x 5 toward the
		// ground at 2, and from -5 toward the player at 0.
		Assert.Equal(3.5f, toGround.transform.position.x, 1);
		Assert.Equal(-3.5f, toPlayer.transform.position.x, 1);
		toPlayer.SendMessage("OnCollisionEnter", new Collision(p.collider));
		Assert.True(Exploded(toPlayer));

		Engine.Run(0.6f);
		// The ground-bound bomb reaches x 2 and stands there unexploded, with the ground still
		// present. It explodes within the next half second and removes the ground.
		Assert.Equal(2f, toGround.transform.position.x, 0);
		Assert.True(toGround.transform.Find("standing").renderer.enabled);
		Assert.Equal((false, true), (Exploded(toGround), ground.gameObject.activeSelf));
		Engine.Run(0.5f);
		Assert.Equal((true, false), (Exploded(toGround), ground.gameObject.activeSelf));
	}

	[Fact]
	public void ScatterDynamiteBurstsIntoThreeThatFlyApartAndSparesThePlayerItself()
	{
		Player p = Level();
		ScatterDynamite bomb = Bomb<ScatterDynamite>();
		// The three minis start as children of the scatter bomb and are expected to be released
		// when it bursts.
		bomb.miniDynamites = new EnemyDynamite[3];
		for (int i = 0; i < 3; i++)
		{
			bomb.miniDynamites[i] = Bomb<EnemyDynamite>();
			bomb.miniDynamites[i].transform.parent = bomb.transform;
		}
		bomb.gameObject.SetActive(true);
		Engine.Step();
		bomb.SetTarget(p.transform);
		bomb.DoAction();
		// At 2.2 seconds the minis are still off. By 2.3 seconds the bomb has exploded, the minis
		// are active at the scene root and fly left, straight and right in array order.
		Engine.Run(2.2f);
		Assert.False(bomb.miniDynamites[0].gameObject.activeSelf);
		Engine.Run(0.1f);
		Assert.True(Exploded(bomb));
		Assert.All(bomb.miniDynamites, m => Assert.True(m.gameObject.activeInHierarchy && m.transform.parent == null));
		Assert.Equal(new[] { -1, 0, 1 }, bomb.miniDynamites.Select(m => Math.Sign(m.rigidbody.velocity.x)));
		// The scatter bomb's own blast leaves the player's luck at 10. The bomb is gone a second
		// later while the middle mini remains.
		bomb.SendMessage("OnTriggerEnter", p.collider);
		Assert.Equal(10, p.GetLuck());
		Engine.Run(1f);
		Assert.False(bomb);
		Assert.True(bomb.miniDynamites[1]);
	}

	/// <summary>What the engine sends when the two meet: a trigger enter both ways.</summary>
	private static void Meet(Component a, Component b)
	{
		// DontRequireReceiver lets either side lack an OnTriggerEnter handler without Unity
		// reporting an error.
		a.SendMessage("OnTriggerEnter", b.collider, SendMessageOptions.DontRequireReceiver);
		b.SendMessage("OnTriggerEnter", a.collider, SendMessageOptions.DontRequireReceiver);
	}

	[Fact]
	public void BulletAndKnifeCostHealthAndAtZeroTheEnemyDiesAfterItsTimeoutDropsItsLootAndIsGone()
	{
		Player p = Level();
		ShootEnemy enemy = Shooter(3);
		// Health 2 means the bullet leaves 1 and the knife kills.
		enemy.health = 2;
		enemy.gameObject.SetActive(true);
		Hat hat = enemy.GetComponentInChildren<Hat>();
		Engine.Step(2);
		// Touching the enemy costs one luck and turns off collisions between the two; they collide
		// again within 0.6 seconds.
		enemy.SendMessage("OnCollisionEnter", new Collision(p.collider));
		Assert.Equal(9, p.GetLuck());
		Assert.True(Physics.GetIgnoreCollision(enemy.collider, p.collider));
		Engine.Run(0.6f);
		Assert.False(Physics.GetIgnoreCollision(enemy.collider, p.collider));
		Tap("Shoot");
		PlayerBullet bullet = First<PlayerBullet>();
		Meet(bullet, enemy);
		Engine.Step();
		Assert.False(bullet);
		Assert.Equal((1, false), (enemy.health, enemy.IsDead()));

		Tap("ThrowKnife");
		// Five frames give the thrown knife time to appear.
		Engine.Step(5);
		Knife knife = First<Knife>();
		Meet(knife, enemy);
		Assert.Equal((0, true), (enemy.health, enemy.IsDead()));
		// A dead enemy ignores the player's feet, and the knife sticks to it as a child.
		Assert.True(Physics.GetIgnoreCollision(enemy.collider, p.GetFeetCollider()));
		Assert.Equal(enemy.transform, knife.transform.parent);
		// The enemy lasts at least 0.9 and at most 1.1 seconds after death. When it goes, it drops
		// 2 to 4 coins and releases the knife and the hat, whose collider turns on.
		Engine.Run(0.9f);
		Assert.Equal((true, 0), ((bool)enemy, Count<MoneyDrop>()));
		Engine.Run(0.2f);
		Assert.False(enemy);
		Assert.InRange(Count<MoneyDrop>(), 2, 4);
		Assert.Null(knife.transform.parent);
		Assert.Equal((null, true), (hat.transform.parent, hat.collider.enabled));
	}

	/// <summary>
	/// The duck companion as a level holds it: a kinematic trigger body, its animations and quacks, and each
	/// action on its "Actions" child, with the priorities and speeds of a level. Built inactive.
	/// </summary>
	private static DuckActionManager Duck(float x, float y)
	{
		GameObject go = Make("DuckCompanion", null, x, y);
		Prefabs.Body(go).isKinematic = true;
		Prefabs.Box(go, true);
		GameObject body = Make("BodyContainer", go);
		body.AddComponent<BodyContainer>();
		Prefabs.Animations(body, new[] { "Flying", "Walking", "Attacking" });
		GameObject sounds = Make("Sounds", go);
		Prefabs.Sound("QuackSound", SoundType.FX, sounds);
		Prefabs.Sound("LongQuackSound", SoundType.FX, sounds);
		Transform feet = Make("Feet", go, 0, -0.3f).transform;
		GameObject actions = Make("Actions", go);
		// The cast i + 1 below ties each type to a DuckActionType value in this order, so the two
		// must stay in step.
		Type[] types = { typeof(DuckFlyIdle), typeof(DuckFlyRandomly), typeof(DuckRest), typeof(DuckConfuse), typeof(DuckAttack), typeof(DuckRetrieve), typeof(DuckRetrieveLuckCharm) };
		// REST no higher than FLYIDLE: a roll switches a resting duck to idle flight without forcing it.
		int[] priorities = { 0, 0, 0, 2, 3, 2, 2 };
		for (int i = 0; i < types.Length; i++)
		{
			DuckAction action = (DuckAction)actions.AddComponent(types[i]);
			(action.duckActionType, action.priority) = ((DuckActionType)(i + 1), priorities[i]);
		}
		actions.GetComponent<DuckRest>().restFlyingSpeed = 0.1f;
		DuckConfuse confuse = actions.GetComponent<DuckConfuse>();
		(confuse.attackSpeed, confuse.extraFlyOffset, actions.GetComponent<DuckAttack>().attackSpeed) = (0.15f, new Vector2(0, 1.5f), 0.15f);
		DuckRetrieve retrieve = actions.GetComponent<DuckRetrieve>();
		DuckRetrieveLuckCharm charm = actions.GetComponent<DuckRetrieveLuckCharm>();
		(retrieve.feetTransform, retrieve.attackMoveSpeed, charm.feetTransform, charm.attackMoveSpeed) = (feet, 0.15f, feet, 0.15f);
		go.AddComponent<BodyControl>().moveSpeed = 0.1f;
		go.AddComponent<DuckCompanion>();
		DuckActionManager manager = go.AddComponent<DuckActionManager>();
		// The duck begins in idle flight.
		manager.startDuckActionType = DuckActionType.FLYIDLE;
		return manager;
	}

	private static DuckActionType Doing(DuckActionManager duck) { return duck.currentDuckAction.duckActionType; }

	/// <summary>Runs frames until the condition holds, five seconds at most.</summary>
	private static void Until(Func<bool> condition)
	{
		for (int i = 0; i < 300 && !condition(); i++) Engine.Step();
		// Fails the test when the condition is still false after the last frame.
		Assert.True(condition());
	}

	[Fact]
	public void TheDuckFliesIdleToThePlayerRestsOnTheShoulderUntilARollAndFliesRandomlyEachActionHandingOverToTheNext()
	{
		Player p = Level();
		DuckActionManager duck = Duck(2.5f, 0);
		GameObject game = Make("Game");
		game.AddComponent<LuckyGameManager>().backgroundMusics = new List<SoundObject>();
		game.AddComponent<PlayerSpawner>();
		// The duck needs the game manager, a player spawner, a checkpoint and a ground 1000 wide
		// under the level.
		Prefabs.Box(Make("CheckPoint", Make("CheckPoints", Make("Level", game))), true).gameObject.AddComponent<CheckPoint>().checkPointNumber = 1;
		Prefabs.Box(Make("Ground", game, 0, -1f)).gameObject.AddComponent<Ground>().transform.localScale = new Vector3(1000, 1, 1);
		duck.gameObject.SetActive(true);
		p.transform.parent = duck.transform.parent = game.transform;
		game.SetActive(true);
		Engine.Step();
		Assert.Equal(DuckActionType.FLYIDLE, Doing(duck));
		// Idle flight ends with the duck within 0.45 of the player's follow point, and it goes on
		// to rest or random flight.
		Until(() => Doing(duck) != DuckActionType.FLYIDLE);
		Assert.InRange(Vector3.Distance(p.GetFlyFollowPoint(), duck.transform.position), 0f, 0.45f);
		Assert.Contains(Doing(duck), new[] { DuckActionType.REST, DuckActionType.FLYRANDOMLY });

		// Resting lands the duck on the shoulder. It stays there just under three seconds, then
		// leaves the shoulder and flies idle.
		duck.GetComponent<DuckCompanion>().SwitchDuckAction(DuckActionType.REST);
		Until(() => duck.transform.parent == p.GetShoulder());
		Engine.Run(2.9f);
		Assert.Equal(DuckActionType.REST, Doing(duck));
		Engine.Run(0.2f);
		Assert.Equal((null, DuckActionType.FLYIDLE), (duck.transform.parent, Doing(duck)));
		duck.GetComponent<DuckCompanion>().SwitchDuckAction(DuckActionType.REST);
		Until(() => duck.transform.parent == p.GetShoulder());
		// A roll while resting ends the rest at once and switches the duck to idle flight.
		Tap("Roll");
		Assert.Equal((null, DuckActionType.FLYIDLE), (duck.transform.parent, Doing(duck)));
		duck.GetComponent<DuckCompanion>().SwitchDuckAction(DuckActionType.FLYRANDOMLY);
		// Random flight reaches one of the player's fly positions. Moving the player ten away
		// sends the duck back to idle flight.
		Until(() => p.GetComponentsInChildren<FlyPosition>().Any(f => Vector3.Distance(f.transform.position, duck.transform.position) < 0.3f));
		Assert.Equal(DuckActionType.FLYRANDOMLY, Doing(duck));
		p.transform.position = new Vector3(10, 0, 0);
		Engine.Step(2);
		Assert.Equal(DuckActionType.FLYIDLE, Doing(duck));
	}

	[Fact]
	public void OnAnUnluckyRollTheDuckConfusesAWakingEnemyTurningItAwayForAWhile()
	{
		Player p = Level();
		DuckActionManager duck = Duck(-1.5f, 1);
		duck.gameObject.SetActive(true);
		ShootEnemy enemy = Shooter(4);
		enemy.gameObject.SetActive(true);
		Engine.Step(2);
		int wakes = 0;
		// Each wake re-activates the enemy and waits 0.52 seconds, so a confuse roll has time to
		// happen.
		void Wake()
		{
			enemy.Deactivate();
			enemy.Activate();
			Engine.Run(0.52f);
			wakes++;
		}
		// With full luck, eight wakes never make the duck confuse.
		for (int i = 0; i < 8; i++) Wake();
		Assert.NotEqual(DuckActionType.CONFUSE, Doing(duck));
		p.GetComponentInChildren<LuckComponent>().SetLuck(0);
		while (wakes < 30 && Doing(duck) != DuckActionType.CONFUSE) Wake();
		Assert.Equal(DuckActionType.CONFUSE, Doing(duck));

		// The duck hovers 1.5 above the enemy, matching extraFlyOffset, and turns it away to face
		// +x. The enemy turns back to the player after about two seconds, and the duck returns to
		// idle flight.
		Until(() => Facing(enemy) == 1);
		Assert.InRange(Vector3.Distance(duck.transform.position, enemy.transform.position + Vector3.up * 1.5f), 0f, 0.3f);
		Engine.Run(1.9f);
		Assert.Equal(1, Facing(enemy));
		Engine.Run(0.2f);
		Assert.Equal(-1, Facing(enemy));
		Assert.Equal(DuckActionType.FLYIDLE, Doing(duck));
	}

	[Fact]
	public void AWakingFlyingEnemyPatrolsUntilAsleepAndTheDuckAttacksItKillingItOnTouchThenRests()
	{
		Player p = Level();
		DuckActionManager duck = Duck(-1.5f, 1);
		duck.gameObject.SetActive(true);
		AttackingFlyingEnemy bird = Enemy<AttackingFlyingEnemy>("Bird", 4);
		bird.transform.position = new Vector3(4, 3, 0);
		FlyPatrolComponent patrol = bird.gameObject.AddComponent<FlyPatrolComponent>();
		(patrol.leftPartolBorder, patrol.rightPatrolBorder) = (Make("Left", null, 2, 3).transform, Make("Right", null, 6, 3).transform);
		bird.GetComponent<BodyControl>().moveSpeed = 0.05f;
		bird.gameObject.SetActive(true);
		Engine.Step(2);
		Border<PlayerAIActivationBorder>(p, bird);
		// Waking the bird starts the duck's attack, and the bird has begun patrolling to the right
		// of its start at x 4.
		Engine.Run(0.55f);
		Assert.Equal(DuckActionType.ATTACK, Doing(duck));
		Assert.True(bird.transform.position.x > 4.05f);
		// Once asleep the bird stops where it is.
		Border<PlayerAIDeActivationBorder>(p, bird);
		float asleepAt = bird.transform.position.x;
		Engine.Step(3);
		Assert.Equal(asleepAt, bird.transform.position.x);
		Until(() => Vector3.Distance(duck.transform.position, bird.transform.position) < 0.5f);
		// The duck touching the player does not kill the bird. Touching the bird kills it and
		// sends the duck to rest, and the bird is gone within 1.1 seconds.
		duck.SendMessage("OnTriggerEnter", p.collider);
		Assert.False(bird.IsDead());
		duck.SendMessage("OnTriggerEnter", bird.collider);
		Assert.Equal((true, DuckActionType.REST), (bird.IsDead(), Doing(duck)));
		Engine.Run(1.1f);
		Assert.False(bird);
	}

	[Fact]
	public void TheDuckFetchesADroppedItemToThePlayerThenRestsAndFetchesTheLuckCharmBack()
	{
		Player p = Level();
		DuckActionManager duck = Duck(-1.5f, 1);
		duck.gameObject.SetActive(true);
		Engine.Step(2);
		DuckItem item = (DuckItem)Object.Instantiate(Loot<DuckItem>("Item", false), new Vector3(2.5f, 0, 0), Quaternion.identity);
		// A zero drop force keeps the item where it was placed. OnDrop is what sends the duck to
		// retrieve it.
		item.dropForce = Vector2.zero;
		item.OnDrop();
		Assert.Equal(DuckActionType.RETRIEVE, Doing(duck));
		Until(() => Vector3.Distance(duck.transform.position, item.transform.position) < 0.2f);
		// The pickup hangs the item from the duck's Feet. When the duck reaches rest, it has
		// released the item with gravity back on, near the player's drop point at x 1.
		duck.SendMessage("OnTriggerEnter", item.collider);
		Assert.Equal(duck.transform.Find("Feet"), item.transform.parent);
		Until(() => Doing(duck) == DuckActionType.REST);
		Assert.Equal((null, true), (item.transform.parent, item.rigidbody.useGravity));
		Assert.Equal(p.GetDropPoint().position.x, item.transform.position.x, 0.3f);
		item = (DuckItem)Object.Instantiate(Loot<DuckItem>("Item", false), new Vector3(-2.5f, 0, 0), Quaternion.identity);
		item.dropForce = Vector2.zero;
		item.OnDrop();
		Until(() => Vector3.Distance(duck.transform.position, item.transform.position) < 0.2f);
		duck.SendMessage("OnTriggerEnter", item.collider);
		// Moving the player twenty away while the duck carries an item makes it let go and fly
		// idle.
		p.transform.position = new Vector3(20, 0, 0);
		Engine.Step(2);
		Assert.Equal((null, true, DuckActionType.FLYIDLE), (item.transform.parent, item.rigidbody.useGravity, Doing(duck)));

		LuckCharm charm = Loot<LuckCharm>("LuckCharm", false);
		// The charm gets a separate solid collider, which the pickup is expected to turn off.
		charm.normalCollider = Prefabs.Box(charm.gameObject);
		charm = (LuckCharm)Object.Instantiate(charm, new Vector3(-3, 2, 0), Quaternion.identity);
		charm.dropForce = Vector2.zero;
		charm.OnDrop();
		Assert.Equal(DuckActionType.RETRIEVELUCKCHARM, Doing(duck));
		Until(() => Vector3.Distance(duck.transform.position, charm.transform.position) < 0.2f);
		duck.SendMessage("OnTriggerEnter", charm.collider);
		Assert.Equal((duck.transform.Find("Feet"), false), (charm.transform.parent, charm.normalCollider.enabled));
		// The duck carries the charm back to the player's follow point and is still retrieving
		// when it gets there.
		Until(() => Vector3.Distance(duck.transform.position, p.GetFlyFollowPoint()) < 0.5f);
		Assert.Equal(DuckActionType.RETRIEVELUCKCHARM, Doing(duck));
	}

	/// <summary>The horse as a level holds it: body, turning body with its animations, the seat, its input. Built inactive.</summary>
	private static Horse MakeHorse(float x, Horse.State startState, GameObject parent = null)
	{
		GameObject go = Make("Horse", parent, x);
		Prefabs.Body(go);
		Prefabs.Box(go);
		GameObject body = Make("BodyContainer", go);
		body.AddComponent<BodyContainer>();
		Prefabs.Animations(body, new[] { "Idle", "Walking", "Running" });
		// The seat's collider starts off.
		Prefabs.Box(Make("Seat", go, 0, 1)).gameObject.AddComponent<HorseRideCollider>().collider.enabled = false;
		BodyControl control = go.AddComponent<BodyControl>();
		(control.moveSpeed, control.walkSpeed) = (3, 2);
		Horse horse = go.AddComponent<Horse>();
		horse.startState = startState;
		go.AddComponent<HorsePlayerInput>();
		return horse;
	}

	[Fact]
	public void TheHorseFollowsThePlayerWalkingOrRunningWithItsHysteresisAndRunsAwayWhenTold()
	{
		Level();
		Horse horse = MakeHorse(-20, Horse.State.FOLLOWINGPLAYER_WALKING);
		// With its player input off, the horse moves on its own toward the player.
		horse.GetComponent<HorsePlayerInput>().enabled = false;
		horse.gameObject.SetActive(true);
		// Sets the gap to the player; the horse's own speed is cleared, as the ground's friction (which the
		// stand-in has not) would take it away.
		void Place(float x, string animation)
		{
			horse.transform.position = new Vector3(x, 0, 0);
			horse.rigidbody.velocity = Vector3.zero;
			Engine.Step(3);
			Assert.True(Playing(horse, animation));
		}
		// Starting twenty behind, the horse walks toward the player and stops between 4.8 and 5.2
		// short of it.
		Engine.Run(0.55f);
		float walking = horse.rigidbody.velocity.x;
		Assert.True(Playing(horse, "Walking") && walking > 0);
		Until(() => Playing(horse, "Idle"));
		Assert.InRange(horse.transform.position.x, -5.2f, -4.8f);
		// The gaps show different switch points for each direction. Coming from idle, 8 stays idle
		// and 12 walks; coming from running, 11 still runs and 9 walks; and 4 returns to idle.
		Place(-8, "Idle");
		Place(-12, "Walking");
		Place(-60, "Running");
		Assert.True(horse.rigidbody.velocity.x > walking);
		Place(-11, "Running");
		Place(-9, "Walking");
		Place(-4, "Idle");

		// Running away plays the running animation faster than walking, and the horse is gone
		// after the given second.
		horse.RunAway(1f);
		Engine.Step(2);
		Assert.True(Playing(horse, "Running") && horse.rigidbody.velocity.x > walking);
		Engine.Run(1f);
		Assert.False(horse);
	}

	/// <summary>
	/// A level that starts on the horse: the manager with the horse spawner, checkpoints 1 and 2, the player, the
	/// horse and the opening cutscene riding the horse in to a trigger at x 10. The player is awake before the
	/// manager, whose Awake spawns it.
	/// </summary>
	private static Player HorseLevel()
	{
		Player p = Prefabs.Player();
		p.gameObject.AddComponent<HorseRideComponent>();
		GameObject ui = Prefabs.LevelUI(p);
		p.gameObject.SetActive(true);
		ui.SetActive(true);
		GameObject root = Make("Level1");
		p.transform.parent = root.transform;
		LuckyGameManager manager = root.AddComponent<LuckyGameManager>();
		manager.backgroundMusics = new List<SoundObject>();
		GameObject checkPoints = Make("CheckPoints", Make("Level", root));
		// Checkpoint 1 sits at x 0 and checkpoint 2 at x 30.
		for (int i = 1; i <= 2; i++) Prefabs.Box(Make("CheckPoint" + i, checkPoints, i * 30 - 30), true).gameObject.AddComponent<CheckPoint>().checkPointNumber = i;
		PlayerOnHorseSpawner spawner = root.AddComponent<PlayerOnHorseSpawner>();
		spawner.usesCutScene = true;
		spawner.jillTheHorse = MakeHorse(0, Horse.State.IDLE, root);
		GameObject cutScene = Make("StartCutScene", root);
		spawner.cutSceneAtStartOfLevel = cutScene.AddComponent<CutSceneManager>();
		HorseLevelEnter enter = Make("RideIn", cutScene).AddComponent<HorseLevelEnter>();
		enter.horse = spawner.jillTheHorse;
		// The Stop trigger lies 10 along the ride-in, and reaching it ends the opening.
		Prefabs.Box(Make("Stop", enter.gameObject, 10), true).gameObject.AddComponent<TriggerListener>();
		root.SetActive(true);
		return p;
	}

	[Fact]
	public void ANewLevelStartsWithThePlayerRidingTheHorseInAndHandsTheReinsOverAtTheTrigger()
	{
		Player p = HorseLevel();
		Horse horse = First<Horse>();
		// At the first checkpoint the player starts seated on the horse, kinematic, with the
		// follow camera off.
		Assert.Equal(horse.transform.Find("Seat"), p.transform.parent);
		Assert.Equal((true, true, false), (p.rigidbody.isKinematic, p.GetCharacterControl().IsOnHorse(), First<FollowCamera2D>().enabled));
		// During the ride-in both the horse input and the player input stay off. For the first
		// second no player animation plays, while the horse moves right carrying the player.
		Engine.Step(2);
		Assert.Equal((false, false), (horse.GetComponent<HorsePlayerInput>().enabled, p.GetComponent<PlayerInputComponent>().enabled));
		Engine.Run(1f);
		Assert.DoesNotContain(p.GetCharacterControl().GetAnimationManager().GetComponentsInChildren<Animation2D>(), a => a.IsPlaying());
		Assert.True(horse.transform.position.x > 1);
		Assert.Equal(horse.transform.position.x, p.transform.position.x, 3);

		// The horse reaching the Stop trigger turns the camera on to follow the horse and hands
		// its input to the player, so pressing left makes it run left.
		GameObject.Find("Level1/StartCutScene/RideIn/Stop").SendMessage("OnTriggerEnter", horse.collider);
		FollowCamera2D camera = First<FollowCamera2D>();
		Assert.Equal((true, horse.gameObject, true), (camera.enabled, camera.gameObjectToFollow, horse.GetComponent<HorsePlayerInput>().enabled));
		Engine.Press("Horizontal=-1");
		Engine.Step(3);
		Assert.True(horse.rigidbody.velocity.x < 0 && Playing(horse, "Running"));
	}

	[Fact]
	public void AtALaterCheckPointTheLevelStartsWithoutTheHorse()
	{
		// A save at checkpoint 2 makes the level start with no horse, the player on foot at x 30
		// with input on.
		SaveUtils.SaveGame(new SaveDataCollection { checkPointNumber = 2, livesLeft = 3 });
		Player p = HorseLevel();
		Engine.Step(2);
		Assert.Null(First<Horse>());
		Assert.Equal((false, 30f, true), (p.GetCharacterControl().IsOnHorse(), p.transform.position.x, p.GetComponent<PlayerInputComponent>().enabled));
	}
}
