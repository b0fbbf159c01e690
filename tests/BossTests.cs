/*
 * Scene tests for the boss fights and what follows them. Each test builds a small object tree with
 * the Prefabs helpers, wakes it, drives time with Engine.Run or Engine.Step, and simulates input
 * and contacts with Tap and SendMessage. The builders stack: Body gives any character its
 * rigidbody, collider, body parts and animations. Boss adds the health bar, loot, charm, blood and
 * the Kill and Carry actions, and Fight runs the intro cutscene that starts the fight. Level and
 * Village put a game manager around the player. The fields p and villager are set by Player and
 * Village and read by Hit and Talk, so a test must build the player (directly or through Level)
 * before it uses them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class BossTests : SceneTest
{
	/// <summary>
	/// Set by Player, and so also by Level and Village; Hit, Talk and most asserts read it, so they
	/// fail on null if no player was built first.
	/// </summary>
	private Player p;
	/// <summary>
	/// Set only by Village; Talk reads it.
	/// </summary>
	private Villager villager;

	private static GameObject Make(string name, GameObject parent = null) => Prefabs.Make(name, parent);

	/// <summary>
	/// Builds the player and its level UI from p and then activates both.
	/// </summary>
	private Player Player()
	{
		p = Prefabs.Player();
		GameObject ui = Prefabs.LevelUI(p);
		p.gameObject.SetActive(true);
		ui.SetActive(true);
		return p;
	}

	/// <summary>
	/// A level: its manager (the town's when town) over the player, spawner and checkpoint; the rest goes under it.
	/// The player is woken first, as the manager's Awake spawns him.
	/// </summary>
	private GameObject Level(bool town = false)
	{
		Player();
		GameObject root = Make("GameManager");
		// The parent setter keeps the player's world position, so he stays where Prefabs put him
		// while joining the manager's tree.
		p.transform.parent = root.transform;
		// Checkpoint number 1 is the same number Save writes, so a level built after Save has a
		// checkpoint with the saved number.
		Prefabs.Box(Make("CheckPoint", Make("CheckPoints", Make("Level", root))), true).gameObject.AddComponent<CheckPoint>().checkPointNumber = 1;
		root.AddComponent<PlayerSpawner>();
		(town ? root.AddComponent<LuckyGameVillageManager>() : root.AddComponent<LuckyGameManager>()).backgroundMusics = new List<SoundObject>();
		return root;
	}

	/// <summary>
	/// Writes a game in Clover Creek at checkpoint 1 with 10 luck and 3 lives. carried and dead set
	/// which boss the player holds and whether it is dead; for example, Save(BossNames.Miner, true)
	/// is a killed miner ready to bury.
	/// </summary>
	private static void Save(BossNames carried = BossNames.None, bool dead = false) => SaveUtils.SaveGame(new SaveDataCollection
		{ sceneName = Scene.CloverCreek, checkPointNumber = 1, luckAmount = 10, livesLeft = 3, carryingBoss = carried, isCarryingDeadBoss = dead });

	/// <summary>A body: rigidbody, box, BodyControl, BodyContainer with its vital point, luck animation and these animations, each played once.</summary>
	private static GameObject Body(string name, GameObject parent, params string[] animations)
	{
		GameObject go = Make(name, parent);
		Prefabs.Body(go);
		Prefabs.Box(go);
		GameObject body = Make("BodyContainer", go);
		body.AddComponent<BodyContainer>();
		Make("VitalPoint", body);
		Prefabs.Animation("LuckAnimation", Make("LuckAnimationsContainer", Prefabs.Animations(body, animations, animations).gameObject));
		go.AddComponent<BodyControl>();
		return go;
	}

	/// <summary>A boss with its health bar, loot, luck charm, blood, the "Kill" and "Carry" actions and the closed level end.</summary>
	private static T Boss<T>(BossNames name, int health, params string[] animations) where T : BossEnemy
	{
		// Death, NearDeath and RealDeath are added to every boss's own list, so Playing(boss,
		// "RealDeath") has a clip to find even when no animations are passed.
		GameObject go = Body(name.ToString(), null, animations.Concat(new[] { "Death", "NearDeath", "RealDeath" }).ToArray());
		go.AddComponent<SlomoComponent>();
		DropContainer drop = Make("Loot", go).AddComponent<DropContainer>();
		GameObject coin = Make("Coin");
		Prefabs.Body(coin, true);
		Prefabs.Box(coin, true);
		drop.moneyDrop = Engine.Prefab(coin.AddComponent<MoneyDrop>());
		drop.dropsHeart = false;
		Prefabs.Box(Make("Kill", go), true).gameObject.AddComponent<BossActionKillObject>().bossName = name;
		Prefabs.Box(Make("Carry", go), true).gameObject.AddComponent<BossActionSaveObject>().bossName = name;
		GameObject bar = Make("HealthBar", go);
		Make("HealthStartPosition", bar);
		Make("Health", bar);
		GameObject charm = Make("LuckCharm", go);
		Prefabs.Body(charm, true);
		// The charm stays inactive until the boss drops it; the first test expects it to be active
		// in the hierarchy after the last hit.
		charm.SetActive(false);
		T boss = go.AddComponent<T>();
		boss.health = health;
		boss.luckCharmToDrop = charm.AddComponent<LuckCharm>();
		boss.bossHealthBar = bar.AddComponent<BossHealthBar>();
		// Health icons on the bar come from this SpriteRenderer prefab, which is why the tests
		// count children of Health for the filled bar and enabled renderers for the health left.
		boss.bossHealthBar.healthPrefab = Engine.Prefab(Make("Icon").AddComponent<SpriteRenderer>()).gameObject;
		// One BloodSpawner serves as both the real spawner and the on-kill spawner.
		boss.realBloodSpawner = boss.bloodSpawnerOnKill = Make("Blood", go).AddComponent<BloodSpawner>();
		boss.realBloodSpawner.bloodDrop = Prefabs.Thing("BloodDrop").rigidbody;
		boss.levelFinisherCutSceneToEnableOnDeath = Prefabs.Box(Make("LevelEnd", go), true);
		// The level end starts disabled; carrying the dead boss is expected to enable it.
		boss.levelFinisherCutSceneToEnableOnDeath.enabled = false;
		return boss;
	}

	/// <summary>
	/// A plain BossEnemy named Miner with 3 health, already active. The first two tests depend on
	/// that 3: three icons on the bar and three hits to empty it.
	/// </summary>
	private BossEnemy Plain()
	{
		Player();
		BossEnemy boss = Boss<BossEnemy>(BossNames.Miner, 3);
		boss.gameObject.SetActive(true);
		return boss;
	}

	/// <summary>The fight's cutscene: the steps before adds, then the boss enabled, its bar filled and the fight started.</summary>
	private static void Fight(BossEnemy boss, Action<GameObject> before = null)
	{
		GameObject cutScene = Make("FightCutScene");
		before?.Invoke(cutScene);
		Make("Enable", cutScene).AddComponent<EnableBossCutSceneComponent>();
		Make("Fill", cutScene).AddComponent<HealthFillup>().boss = boss;
		Make("Start", cutScene).AddComponent<StartBossFight>().boss = boss;
		cutScene.SetActive(true);
		cutScene.AddComponent<CutSceneManager>().StartCutScene();
	}

	private static Collider Wall()
	{
		Collider wall = Prefabs.Box(Make("Wall"));
		// The wall collider starts disabled. The first test expects it to be enabled once the bar
		// is full and disabled again when the boss dies.
		wall.enabled = false;
		wall.gameObject.AddComponent<InvisibleWall>();
		wall.gameObject.SetActive(true);
		return wall;
	}

	/// <summary>A bullet of the player's gun entering target, as the engine tells it.</summary>
	private void Hit(Component target, int times = 1)
	{
		// Each bullet is a fresh Instantiate of the gun's prefab that is told directly it entered
		// target's collider, so damage is dealt without a physics step; times = 3 means three
		// separate bullets.
		for (int i = 0; i < times; i++) UnityEngine.Object.Instantiate(p.GetGun().bulletPrefab).SendMessage("OnTriggerEnter", target.collider);
	}

	/// <summary>
	/// Searches inactive children too, and is true only if a clip with that name is playing at this
	/// moment.
	/// </summary>
	private static bool Playing(Component c, string animation) => c.GetComponentsInChildren<Animation2D>(true).Any(a => a.name == animation && a.IsPlaying());

	private static int Count<T>() where T : Component => SceneUtils.FindObjects<T>().Count;

	/// <summary>
	/// Counts objects by name, so clones must be counted as "Name(Clone)", the name Instantiate
	/// gives them.
	/// </summary>
	private static int Count(string name) => Engine.Objects.Count(o => o.name == name);

	/// <summary>
	/// The text of the one PressActionDisplay, which is the action offered to the player right now.
	/// </summary>
	private static string Prompt() => SceneUtils.FindObject<PressActionDisplay>().actionText.text;

	[Fact]
	public void TheBarFillsIconByIconAndClosesTheWallsHitsEmptyItAtZeroTheBossDropsLootAndCharmOpensTheWallsAndOffersKillOrCarry()
	{
		BossEnemy boss = Plain();
		Collider wall = Wall();
		Fight(boss);
		Transform icons = boss.bossHealthBar.transform.Find("Health");
		// The icons arrive one at a time: 0.15 s into the fight two of the three are in and the
		// wall is still open; by 0.25 s all three are in and the wall has closed.
		Engine.Run(0.15f);
		Assert.Equal(2, icons.childCount);
		Assert.False(wall.enabled);
		Engine.Run(0.1f);
		Assert.Equal(3, icons.childCount);
		Assert.True(wall.enabled);

		// The player's own transform serves as the point the knife is thrown from.
		p.GetComponent<DuckComponent>().knifeThrowTransform = p.transform;
		Tap("ThrowKnife");
		Knife knife = SceneUtils.FindObject<Knife>();
		// The knife plus one bullet take 2 of the 3 health, which leaves one enabled icon. The
		// knife also sticks in the boss by becoming his child.
		knife.SendMessage("OnTriggerEnter", boss.collider);
		Hit(boss);
		Assert.Equal(1, icons.GetComponentsInChildren<SpriteRenderer>().Count(r => r.enabled));
		Assert.Equal(boss.transform, knife.transform.parent);
		// The second bullet empties the bar. The test then expects the wall to open, the knife to
		// be released to the root, 5 to 10 coins to drop and the charm to appear.
		Hit(boss);
		Assert.False(wall.enabled);
		Assert.Null(knife.transform.parent);
		Assert.InRange(Count<MoneyDrop>(), 5, 10);
		Assert.True(boss.luckCharmToDrop.gameObject.activeInHierarchy);
		// Entering an action trigger replaces the prompt, so Kill and Carry are checked one after
		// the other.
		boss.transform.Find("Kill").SendMessage("OnTriggerEnter", p.collider);
		Assert.Equal("Kill Miner", Prompt());
		boss.transform.Find("Carry").SendMessage("OnTriggerEnter", p.collider);
		Assert.Equal("Carry Miner", Prompt());
	}

	[Fact]
	public void KillingPlaysTheBossDeathCarryingPutsHimOnThePlayerAndOpensTheWayOut()
	{
		BossEnemy boss = Plain();
		Fight(boss);
		// 0.3 s lets the bar fill all three icons; the three bullets that follow take health from
		// 3 to 0.
		Engine.Run(0.3f);
		Hit(boss, 3);
		Engine.Run(0.5f);
		boss.transform.Find("Kill").SendMessage("OnTriggerEnter", p.collider);
		// With the Kill trigger entered, Shoot takes the action: the boss plays RealDeath and the
		// player plays Killing-Miner.
		Tap("Shoot");
		Assert.True(Playing(boss, "RealDeath"));
		Assert.True(Playing(p, "Killing-Miner"));
		// 2.5 s after the kill the Carry action is taken. The test expects this to put an active
		// Miner under the player's CarriedBosses and to enable the level end.
		Engine.Run(2.5f);
		boss.transform.Find("Carry").SendMessage("OnTriggerEnter", p.collider);
		Tap("Shoot");
		Assert.True(p.GetCharacterControl().IsCarryingDeadBoss());
		Assert.True(p.transform.Find("BodyContainer/CarriedBosses/Miner").gameObject.activeSelf);
		Assert.True(boss.levelFinisherCutSceneToEnableOnDeath.enabled);
	}

	private static TextBoxManager TextBox(string text, GameObject parent)
	{
		TextBoxManager box = Make(text, parent).AddComponent<TextBoxManager>();
		box.texts = new[] { text };
		Prefabs.Text("TextBox", "", box.gameObject);
		return box;
	}

	private static void Luck(GameObject enemy)
	{
		GameObject luck = Make("Luck", enemy);
		luck.AddComponent<EnemyLuckComponent>();
		Prefabs.Box(Make("LuckTrigger", luck), true).gameObject.AddComponent<TriggerListener>();
	}

	[Fact]
	public void TheMinersAxeUpBringsRocksDownWhileHeDigsAwayThenHeSurfacesElsewhereAndThrowsAtThePlayer()
	{
		Player();
		// A plain collider with a Ceiling component; an axe hitting it is what brings a rock down.
		Collider ceiling = Prefabs.Box(Make("Ceiling"));
		ceiling.gameObject.AddComponent<Ceiling>();
		MinerBossEnemy miner = Boss<MinerBossEnemy>(BossNames.Miner, 4, "Standing", "StandingUp", "ThrowingUp", "ThrowingHigh", "ThrowingLow", "DigAndHide", "DigAndShow");
		GameObject go = miner.gameObject;
		miner.textBoxManager = TextBox("Dig!", go);
		Luck(go);
		Make("LightSprite", go).AddComponent<SpriteRenderer>();
		Prefabs.Sound("OnShakeSound", SoundType.FX, Make("Sounds", go));
		go.AddComponent<AITurnComponent>();
		miner.throwAxePrefab = Prefabs.BulletPrefab<BossThrowAxe>("Axe");
		miner.throwUpTransform = miner.throwForwardTransform = miner.throwForwardLowTransform = go.transform;
		(miner.randomFallingRocks = Make("Rocks", go).AddComponent<RandomFallingRocks>()).rockPrefab = Prefabs.Thing("Rock");
		GameObject spots = Make("Spots");
		// The only teleport spot, at x 7, so wherever the miner surfaces the test can expect
		// exactly x 7.
		Make("Spot", spots).AddComponent<TeleportPosition>().transform.position = new Vector3(7, 0, 0);
		miner.randomTeleportPositions = spots.AddComponent<RandomTeleportPositions>();
		miner.secondStageHealthLimit = 1;
		miner.minAmountOfAxesThrown = 1;
		miner.maxAmountOfAxesThrown = 2;
		// Equal minimums and maximums take the randomness out of the rock rain and the axe timing,
		// so the fixed run lengths below land in the same phase on every run.
		miner.minRockRainTime = miner.maxRockRainTime = 1f;
		miner.minAxeThrowTimeout = miner.maxAxeThrowTimeout = 0.5f;
		spots.SetActive(true);
		go.SetActive(true);
		Fight(miner, cutScene =>
		{
			CeilingCollapseCutSceneComponent collapse = Make("Collapse", cutScene).AddComponent<CeilingCollapseCutSceneComponent>();
			collapse.ceilingGameObject = ceiling.gameObject;
			collapse.totalCameraShakeTime = 0.5f;
			Prefabs.Sound("OnShakeSound", SoundType.FX, collapse.gameObject);
			Make("StandUp", cutScene).AddComponent<BossStandup>();
		});
		// After 1.2 s of ceiling collapse and stand-up, the miner has thrown his first axe upward
		// and dug in with his collider off.
		Engine.Run(1.2f);
		Assert.True(ceiling.gameObject.activeSelf);
		BossThrowAxe axe = SceneUtils.FindObject<BossThrowAxe>();
		Assert.True(axe.rigidbody.velocity.y > 0);
		Assert.False(miner.collider.enabled);
		// Telling the axe it hit the ceiling must drop exactly one rock.
		axe.SendMessage("OnCollisionEnter", new Collision(ceiling));
		Assert.Equal(1, Count("Rock(Clone)"));
		// 1.5 s later he has surfaced at the single spot with his collider back on.
		Engine.Run(1.5f);
		Assert.Equal(7, miner.transform.position.x);
		Assert.True(miner.collider.enabled);
		// The rock count is frozen here. No new rock may fall in the next 1.25 s, while some axe
		// flies toward negative x; 0.5 s after that an axe goes upward again.
		int rocks = Count("Rock(Clone)");
		Engine.Run(1.25f);
		Assert.Equal(rocks, Count("Rock(Clone)"));
		Assert.Contains(SceneUtils.FindObjects<BossThrowAxe>(), thrown => thrown.rigidbody.velocity.x < 0);
		Engine.Run(0.5f);
		Assert.Contains(SceneUtils.FindObjects<BossThrowAxe>(), thrown => thrown.rigidbody.velocity.y > 0);
	}

	/// <summary>Morton's and his son's shared parts: the revolver, shells, turning and MortonSharedCode.</summary>
	private static EnemyShootComponent Shooter(GameObject go)
	{
		GameObject revolver = Make("Revolver", go);
		EnemyShootComponent shooter = revolver.AddComponent<EnemyShootComponent>();
		shooter.onShootSound = Prefabs.Sound("Shot", SoundType.FX, revolver);
		shooter.onReloadDoneSound = Prefabs.Sound("Reloaded", SoundType.FX, revolver);
		Make("Gun", revolver).AddComponent<Gun>().bulletPrefab = Prefabs.BulletPrefab<EnemyBullet>("EnemyBullet");
		go.AddComponent<BulletShellSpawner>().bulletShell = Prefabs.Thing("Shell");
		go.AddComponent<AITurnComponent>();
		go.AddComponent<MortonSharedCode>();
		return shooter;
	}

	private static T Action<T>(GameObject actions, MortonActionType type) where T : MortonAction
	{
		T action = actions.AddComponent<T>();
		action.mortonActionType = type;
		return action;
	}

	[Fact]
	public void MortonsActionsHandOverHisSonCoversHimTheSonsDeathSendsMortonIntoRageAndHisOwnDeathStopsHisGun()
	{
		Player();
		GameObject sonObject = Body("Son", null, "Running", "Idle", "Reloading", "Shooting", "GunFlash", "Push", "Death");
		sonObject.transform.position = new Vector3(8, 0, 0);
		Shooter(sonObject);
		MortonSon son = sonObject.AddComponent<MortonSon>();
		son.moveSpeed = 4;
		// Morton starts at x 5 with 6 health and the son at x 8. secondStageHealthLimit 3 and
		// timesThatSonCanBeHitInFrontOfMorton 2 set the counts used below: three hits reach the
		// second stage and two hits kill the son.
		Morton morton = Boss<Morton>(BossNames.Morton, 6, "Running", "Idle", "Reloading", "Shooting", "GunFlash", "SpawnEnemies", "ExtendWallThing");
		GameObject go = morton.gameObject;
		go.transform.position = new Vector3(5, 0, 0);
		morton.mortonSon = son;
		morton.secondStageHealthLimit = 3;
		morton.timesThatSonCanBeHitInFrontOfMorton = 2;
		EnemyShootComponent shooter = Shooter(go);
		Luck(go);
		// The son's cover spot is 1 unit along the local x of Morton's BodyContainer.
		Make("SonInFrontOfMortonPosition", go.transform.Find("BodyContainer").gameObject).transform.localPosition = new Vector3(1, 0, 0);
		GameObject actions = Make("Actions", go);
		actions.AddComponent<SlomoComponent>();
		MoveUpDownAction upDown = Action<MoveUpDownAction>(actions, MortonActionType.MortonGoesUp);
		upDown.maximumUpDownCount = 2;
		upDown.moveUpDownAmount = 1;
		upDown.upDownMoveSpeed = 4;
		Action<RegularShootAction>(actions, MortonActionType.RegularShoot).minimumRandomShootTime = 30;
		Action<SonInFrontOfMortonAction>(actions, MortonActionType.SonInFrontOfMorton);
		RageShootAction rage = Action<RageShootAction>(actions, MortonActionType.RageMode);
		rage.mortonGun = shooter.GetComponentsInChildren<Gun>(true)[0];
		rage.mortonShootComponent = shooter;
		MortonActionManager manager = go.AddComponent<MortonActionManager>();
		manager.actionToStartWith = MortonActionType.MortonGoesUp;
		sonObject.SetActive(true);
		go.SetActive(true);
		Fight(morton);

		// The fight opens with MortonGoesUp. After 1 s he is above y 0.1; 0.6 s later he is back
		// at y 0 and in RegularShoot, with enemy bullets in the scene.
		Engine.Run(1f);
		Assert.True(morton.transform.position.y > 0.1f);
		Engine.Run(0.6f);
		Assert.Equal(MortonActionType.RegularShoot, manager.GetCurrentActionType());
		Assert.Equal(0, morton.transform.position.y);
		Assert.True(Count<EnemyBullet>() > 0);

		// Three hits take health from 6 to 3, the second-stage limit, and the action switches to
		// SonInFrontOfMorton.
		Hit(morton, 3);
		Assert.Equal(MortonActionType.SonInFrontOfMorton, manager.GetCurrentActionType());
		// 3 s is time for the son to reach the cover spot; his x is compared to 3 decimal places.
		Engine.Run(3f);
		Assert.Equal(morton.GetInFrontOfMortonPosition().position.x, son.transform.position.x, 3);
		// Two hits on the son, the allowed count, kill him and send Morton into RageMode, which
		// sets the gun's firePower to rage.newFirePower.
		Hit(son, 2);
		Assert.True(son.IsDead());
		Assert.Equal(MortonActionType.RageMode, manager.GetCurrentActionType());
		Assert.Equal(rage.newFirePower, rage.mortonGun.firePower);
		// Three more hits take Morton from 3 to 0. 5 s later no enemy bullet is left, so his
		// revolver has stopped.
		Hit(morton, 3);
		Engine.Run(5f);
		Assert.Equal(0, Count<EnemyBullet>());
	}

	[Fact]
	public void SeanDrivesInBombsFromTheStagecoachUntilItBreaksThenFightsOnFoot()
	{
		Player();
		Collider wall = Wall();
		EnemyDynamite bomb = Prefabs.DynamitePrefab<EnemyDynamite>("Bomb");
		// Sean has 4 health and a second stage at 2: two hits break the stagecoach and two more
		// finish him on foot.
		Sean sean = Boss<Sean>(BossNames.Sean, 4);
		GameObject go = sean.gameObject;
		sean.secondStageHealthLimit = 2;
		GameObject coach = Body("StageCoach", go, "AppearAnimation", "HideAnimation", "Break");
		sean.stageCoachSean = coach.AddComponent<StageCoachSean>();
		sean.stageCoachSean.timeoutToShowSean = 0.5f;
		Body("Horse", go, "Idle", "Running").AddComponent<Horse>();
		GameObject onFoot = Body("NormalSean", go, "GrabBomb", "ThrowingBomb", "Idle", "Death", "NearDeath", "RealDeath");
		Luck(onFoot);
		sean.normalSean = onFoot.AddComponent<NormalSean>();
		onFoot.SetActive(false);
		// dynamic lets one loop set the same member names on StageCoachSean and NormalSean. A
		// member missing on either one throws a RuntimeBinderException when the test runs, instead
		// of failing to compile.
		foreach (dynamic thrower in new object[] { sean.stageCoachSean, sean.normalSean })
		{
			thrower.target = p.transform;
			thrower.throwPosition = go.transform;
			thrower.bombs = new List<EnemyDynamite> { bomb };
			thrower.throwTimeout = 1f;
		}
		(sean.atStageCoachDoorPosition = Make("Door", go).transform).localPosition = new Vector3(2, 0, 0);
		// Entering DriveEnd with the coach's collider is what ends the drive in the cutscene.
		TriggerListener driveEnd = Prefabs.Box(Make("DriveEnd", go), true).gameObject.AddComponent<TriggerListener>();
		go.SetActive(true);
		Fight(sean, cutScene =>
		{
			SeanDriveCutSceneComponent drive = Make("Drive", cutScene).AddComponent<SeanDriveCutSceneComponent>();
			drive.sean = sean;
			drive.moveTarget = driveEnd;
			drive.moveSpeed = 0.05f;
			Make("Appear", cutScene).AddComponent<SeanAppearCutSceneComponent>().sean = sean;
			Make("Hide", cutScene).AddComponent<SeanbackIntoStageCoach>().stageCoachSean = sean.stageCoachSean;
		});
		// At moveSpeed 0.05 the drive has carried Sean past x 0.5 within 0.5 s.
		Engine.Run(0.5f);
		Assert.True(go.transform.position.x > 0.5f);
		// The test ends the drive by hand. 1.2 s later the wall is closed and bombs are in the
		// scene.
		driveEnd.SendMessage("OnTriggerEnter", coach.collider);
		Engine.Run(1.2f);
		Assert.True(wall.enabled);
		Assert.True(Count<EnemyDynamite>() > 0);

		// Hit gets the coach's Transform, and the bullet is told it entered that object's
		// collider; two hits reach the second-stage limit.
		Hit(coach.transform, 2);
		Engine.Run(1f);
		Assert.True(onFoot.activeSelf);
		// Sean on foot appears exactly at the door position, which is 2 units along the local x of
		// Sean's own object.
		Assert.Equal(sean.atStageCoachDoorPosition.position, onFoot.transform.position);
		// With a throwTimeout of 1 s, 1.2 s adds exactly one bomb.
		int bombs = Count<EnemyDynamite>();
		Engine.Run(1.2f);
		Assert.Equal(bombs + 1, Count<EnemyDynamite>());
		// Two more hits empty his health. One frame later the wall is open, every bomb is gone and
		// the Carry trigger is enabled.
		Hit(onFoot.transform, 2);
		Engine.Step();
		Assert.False(wall.enabled);
		Assert.Equal(0, Count<EnemyDynamite>());
		Assert.True(go.transform.Find("Carry").collider.enabled);
	}

	[Fact]
	public void UnderFiveHealthTheRouletteSpinsTheGunAtEachInTurnAndLuckDecidesEachShot()
	{
		// The saved player has 10 luck and the boss is given 0. Against those amounts the test
		// expects the blank to spare the player and the live shot to kill the boss.
		Save();
		GameObject root = Level();
		RouletteBossEnemy boss = Boss<RouletteBossEnemy>(BossNames.Roulette, 5);
		boss.transform.position = new Vector3(4, 0, 0);
		boss.luckAmount = 0;
		GameObject cutScene = Make("Roulette", root);
		RouletteSpinCutSceneComponent spin = Make("Spin", cutScene).AddComponent<RouletteSpinCutSceneComponent>();
		Prefabs.Sound("RouletteSpinSound", SoundType.FX, spin.gameObject);
		GameObject gun = Make("RouletteGun", root);
		SoundObject blank = Prefabs.Sound("BlankShootSound", SoundType.FX, gun);
		SoundObject shot = Prefabs.Sound("ShootSound", SoundType.FX, gun);
		spin.rouletteGun = gun.AddComponent<RouletteGun>();
		spin.rotatingBulletUI = Make("Cylinder", root);
		// The gun's targets in turn: the player first, then the boss.
		spin.targets = new[] { p.gameObject, boss.gameObject };
		boss.rouletteCutScene = cutScene.AddComponent<CutSceneManager>();
		root.SetActive(true);
		boss.gameObject.SetActive(true);
		Fight(boss);
		Engine.Run(0.5f);
		LuckyGameManager manager = root.GetComponent<LuckyGameManager>();
		// One hit takes health from 5 to 4, under five, which starts the roulette; pause is
		// disabled while it runs.
		Hit(boss);
		Assert.True(manager.isPauseDisabledInEditor);
		// At 3.3 s the gun has turned on the player and played the blank. At 7.5 s it has fired at
		// the boss, who is expected to be destroyed and to have dropped at least 5 coins.
		Engine.Run(3.3f);
		Assert.True(blank.audio.isPlaying);
		Assert.False(p.IsDead());
		Engine.Run(4.2f);
		Assert.True(shot.audio.isPlaying);
		Assert.False(boss);
		Assert.True(Count<MoneyDrop>() >= 5);
		// A second later the roulette is over and pause is allowed again.
		Engine.Run(1f);
		Assert.False(manager.isPauseDisabledInEditor);
	}

	/// <summary>
	/// Every villager gets a TalkTrigger child, which Talk enters.
	/// </summary>
	private static T Villager<T>(string name, GameObject parent) where T : Villager
	{
		GameObject go = Make(name, parent);
		Prefabs.Box(Make("TalkTrigger", go), true).gameObject.AddComponent<TriggerListener>();
		return go.AddComponent<T>();
	}

	/// <summary>The town with a villager and the place that place builds in it, run to its first frame.</summary>
	private GameObject Village(Func<GameObject, GameObject> place)
	{
		GameObject root = Level(true);
		// Three text boxes: the default one, and one each for a jailed and a buried boss. Talk
		// shows which of them the villager picked.
		villager = Villager<Villager>("Villager", root);
		villager.textBoxManager = TextBox("Howdy", villager.gameObject);
		villager.onBossJailedTextBoxManager = TextBox("Jailed", villager.gameObject);
		villager.onBossBurriedTextBoxManager = TextBox("Buried", villager.gameObject);
		GameObject placed = place(root);
		root.SetActive(true);
		Engine.Step();
		return placed;
	}

	/// <summary>Talks to the villager as the player does; what his text box shows.</summary>
	private string Talk()
	{
		villager.transform.Find("TalkTrigger").SendMessage("OnTriggerEnter", p.collider);
		Tap("Shoot");
		// Single throws unless exactly one active TextMesh is found, so every Talk also checks
		// that only the chosen text box is showing.
		return villager.GetComponentsInChildren<TextMesh>().Single().text;
	}

	private static GameObject Grave(GameObject root)
	{
		UnderTaker underTaker = Villager<UnderTaker>("UnderTaker", root);
		Prefabs.Animations(underTaker.gameObject, new[] { "Standing", "Burrying-Miner", "Burried" }, "Burrying-Miner");
		underTaker.gameObject.AddComponent<UnderTakerSaveComponent>().objectName = "UnderTaker";
		GameObject grave = Make("Grave", root);
		Prefabs.Box(grave, true);
		// objectName is the key the object saves under; LoadFullDataForSavedObjects(0, "Duelist")
		// below reads a saved state by such a name.
		grave.AddComponent<GoldBarCarrier>().objectName = "GoldBarGrave";
		grave.AddComponent<GraveSaveComponent>().objectName = "Grave";
		grave.AddComponent<Grave>().underTaker = underTaker;
		return grave;
	}

	private static GameObject Jail(GameObject root)
	{
		GameObject jail = Make("Jail", root);
		Prefabs.Box(jail, true);
		jail.AddComponent<Animation>().clip = new AnimationClip();
		jail.AddComponent<GoldBarCarrier>().objectName = "GoldBarJail";
		jail.AddComponent<JailSaveComponent>().objectName = "Jail";
		(jail.AddComponent<Jail>().bossInJail = Make("BossInJail", jail)).SetActive(false);
		return jail;
	}

	[Fact]
	public void TheUndertakerBuriesTheCarriedBossForAGoldBarSavesFadesToTheThanksAndTheBurialStaysOnTheNextVisit()
	{
		// The save has the player carrying the dead Miner, which is the condition for the Burry
		// offer.
		Save(BossNames.Miner, true);
		GameObject grave = Village(Grave);
		grave.SendMessage("OnTriggerEnter", p.collider);
		Assert.Equal("Burry", Prompt());
		Tap("Shoot");
		UnderTaker underTaker = grave.GetComponent<Grave>().underTaker;
		Assert.True(Playing(underTaker, "Burrying-Miner"));
		Assert.False(p.GetCharacterControl().IsCarryingBoss());
		// One assert over three values: one gold bar held, one saved, and the saved checkpoint
		// moved from 1 to 5.
		Assert.Equal((1, 1, 5), (p.GetGoldBarsCollected(), SaveUtils.LoadGoldBarsCollected(), SaveUtils.LoadData().checkPointNumber));
		Engine.Run(0.5f);
		Assert.Equal("Buried", Talk());
		Engine.Run(1f);
		// 1.5 s after the burial the Thanks scene has been loaded.
		Assert.Equal(new[] { "Thanks" }, loadedScenes);

		// A fresh town after PlayerPrefs.Reload shows only what the save carried over: the grave
		// collider off, the undertaker in Burried, the gold bar kept and the Buried text.
		PlayerPrefs.Reload();
		grave = Village(Grave);
		Engine.Run(0.7f);
		Assert.False(grave.collider.enabled);
		Assert.True(Playing(grave.GetComponent<Grave>().underTaker, "Burried"));
		Assert.Equal(1, p.GetGoldBarsCollected());
		Assert.Equal("Buried", Talk());
	}

	[Fact]
	public void TheJailLocksTheCarriedBossUpForAGoldBarSavesFadesToTheThanksAndHeStaysJailedOnTheNextVisit()
	{
		// Morton is carried alive, with no dead flag, unlike in the grave test.
		Save(BossNames.Morton);
		GameObject jail = Village(Jail);
		Engine.Run(0.7f);
		jail.SendMessage("OnTriggerEnter", p.collider);
		Assert.Equal("Throw in Jail", Prompt());
		Tap("Shoot");
		Assert.True(jail.GetComponent<Jail>().bossInJail.activeSelf);
		Assert.False(p.GetCharacterControl().IsCarryingBoss());
		// Here the saved checkpoint is expected to be 0, not 5 as after a burial.
		Assert.Equal((1, 1, 0), (p.GetGoldBarsCollected(), SaveUtils.LoadGoldBarsCollected(), SaveUtils.LoadData().checkPointNumber));
		Engine.Run(1f);
		jail.SendMessage("OnJailClosed"); // the event at the end of the jail's animation
		Assert.Equal("Jailed", Talk());
		Engine.Run(1f);
		Assert.Equal(new[] { "Thanks" }, loadedScenes);

		PlayerPrefs.Reload();
		jail = Village(Jail);
		// No Engine.Run is needed on the revisit: the jailed boss and the disabled collider are in
		// place after the town's first frame.
		Assert.True(jail.GetComponent<Jail>().bossInJail.activeSelf);
		Assert.False(jail.collider.enabled);
		Assert.Equal("Jailed", Talk());
	}

	/// <summary>The duelist in town: his offer, the texts, and the cutscene of him leaving town that the player follows out.</summary>
	private static GameObject TownDuelist(GameObject root)
	{
		GameObject duelist = Body("Duelist", root, "Walking", "Idle");
		duelist.AddComponent<DuelistSaveComponent>().objectName = "Duelist";
		duelist.AddComponent<Duelist>();
		GameObject offer = Make("Offer", duelist);
		Prefabs.Box(offer, true);
		DuelistVillageObject village = offer.AddComponent<DuelistVillageObject>();
		village.duelSceneToLoad = Scene.Desert;
		(village.textOnPlayerWalkBy = Make("WalkBy", offer)).SetActive(false);
		(village.textOnDuelAccepted = Make("Accepted", offer)).SetActive(false);
		GameObject cutScene = Make("LeaveTown", root);
		village.duelistRunOutOfTurnCutScene = cutScene.AddComponent<CutSceneManager>();
		DuelistLeaveTownCutSceneComponent leave = cutScene.AddComponent<DuelistLeaveTownCutSceneComponent>();
		leave.bodyControlToUse = duelist.GetComponent<BodyControl>();
		leave.animationManager = duelist.GetComponentsInChildren<AnimationManager2D>(true)[0];
		leave.moveTarget = Prefabs.Box(Make("TownEnd", root), true).gameObject.AddComponent<TriggerListener>();
		return offer;
	}

	[Fact]
	public void TheDuelistsChallengeInTownLoadsTheDuelOnceThePlayerFollowsHimOut()
	{
		GameObject offer = Village(TownDuelist);
		offer.SendMessage("OnTriggerEnter", p.collider);
		Assert.Equal("Duel!", Prompt());
		Assert.True(offer.transform.Find("WalkBy").gameObject.activeSelf);
		Tap("Shoot");
		Assert.True(offer.transform.Find("Accepted").gameObject.activeSelf);
		// Accepting the duel saves the duelist's state as the string "False"; winning the duel
		// later saves "True".
		Assert.Equal("False", SaveUtils.LoadFullDataForSavedObjects(0, "Duelist"));
		Engine.Run(0.5f);
		// The offer's parent is the duelist, who walks out past x 0.5.
		Assert.True(offer.transform.parent.position.x > 0.5f);
		// GameObject.Find takes the full path from the root manager, GameManager/TownEnd.
		GameObject.Find("GameManager/TownEnd").SendMessage("OnTriggerEnter", p.collider);
		Engine.Step();
		Assert.Equal(new[] { "Desert" }, loadedScenes);
	}

	/// <summary>The duel: the shoot-out is the level's opening cutscene; the duelist, the coffin undertaker, the way out, the duck.</summary>
	private ShootOutMainCutScene Duel()
	{
		// The losing test expects this name to be reloaded, so the current level must read as
		// Duel.
		Application.loadedLevelName = "Duel";
		GameObject root = Level();
		GameObject duck = Make("Duck", root);
		Make("Actions", duck).AddComponent<DuckAction>().duckActionType = DuckActionType.FLYIDLE;
		duck.AddComponent<DuckActionManager>().startDuckActionType = DuckActionType.FLYIDLE;
		GameObject duelist = Body("Duelist", root, "Shooting", "GunFlash", "Death", "BloodSplatter");
		duelist.AddComponent<SlomoComponent>();
		duelist.AddComponent<BloodSpawner>().bloodDrop = Prefabs.Thing("BloodDrop").rigidbody;
		duelist.AddComponent<DuelistSaveComponent>().objectName = "Duelist";
		GameObject undertaker = Body("Undertaker", root, "Running", "DroppingCoffin", "Idle");
		undertaker.AddComponent<StepTimeoutMovement>();
		GameObject cutScene = Make("ShootOut", root);
		ShootOutMainCutScene shootOut = cutScene.AddComponent<ShootOutMainCutScene>();
		Prefabs.Sound("ShootSound", SoundType.FX, cutScene);
		foreach (string target in new[] { "MoveTargetPlayer", "MoveTargetDuelist" }) Prefabs.Box(Make(target, cutScene), true).gameObject.AddComponent<TriggerListener>();
		shootOut.duelist = duelist.AddComponent<Duelist>();
		// 1 s is the window the player has to shoot first.
		shootOut.duelist.shootTimeout = 1f;
		shootOut.coffinUndertaker = undertaker.AddComponent<CoffinUndertaker>();
		shootOut.player = p;
		shootOut.music = Prefabs.Sound("Music", SoundType.BG, root);
		shootOut.fullScreenFade = Find<Fading2D>("UICamera/FullScreenFade");
		shootOut.levelFinisherCollider = Prefabs.Box(Make("WayOut", root), true);
		shootOut.levelFinisherCollider.enabled = false;
		shootOut.sceneToLoadOnDone = Scene.CloverCreek;
		PlayerSpawner spawner = root.GetComponent<PlayerSpawner>();
		// The shoot-out runs as the spawner's start-of-level cutscene.
		spawner.usesCutScene = true;
		spawner.cutSceneAtStartOfLevel = cutScene.AddComponent<CutSceneManager>();
		root.SetActive(true);
		Engine.Step();
		return shootOut;
	}

	[Fact]
	public void ShootingFirstWinsHisDeathIsSavedTheCoffinCarriedOffAndTheNextSceneLoaded()
	{
		ShootOutMainCutScene shootOut = Duel();
		// Input is off while the opening cutscene runs and comes back once the way out opens.
		Assert.False(p.GetComponent<PlayerInputComponent>().enabled);
		Engine.Run(0.5f);
		// Shooting at 0.5 s, inside the duelist's 1 s timeout, wins the duel.
		Tap("Shoot");
		Assert.Equal("True", SaveUtils.LoadFullDataForSavedObjects(0, "Duelist"));
		Assert.True(Playing(shootOut.duelist, "Death"));
		Engine.Run(3.5f);
		Assert.True(shootOut.levelFinisherCollider.enabled);
		Assert.True(p.GetComponent<PlayerInputComponent>().enabled);
		// Entering MoveTargetDuelist with the undertaker's collider ends his walk; he drops the
		// coffin and idles, and 1.6 s later Clover Creek loads.
		shootOut.transform.Find("MoveTargetDuelist").SendMessage("OnTriggerEnter", shootOut.coffinUndertaker.collider);
		Engine.Run(0.5f);
		Assert.True(Playing(shootOut.coffinUndertaker, "Idle"));
		Engine.Run(1.6f);
		Assert.Equal(new[] { "CloverCreek" }, loadedScenes);
	}

	[Fact]
	public void WaitingLosesThePlayerDiesAndTheDuelStartsOver()
	{
		ShootOutMainCutScene shootOut = Duel();
		// At 1.1 s the 1 s timeout has passed, so the duelist fires and the player dies; a Shoot
		// after that no longer kills the duelist.
		Engine.Run(1.1f);
		Assert.True(Playing(shootOut.duelist, "Shooting"));
		Assert.True(p.IsDead());
		Tap("Shoot");
		Assert.False(Playing(shootOut.duelist, "Death"));
		Engine.Run(3.5f);
		// The same Duel scene is reloaded and no win is saved: the duelist's entry reads as an
		// empty string.
		Assert.Equal(new[] { "Duel" }, loadedScenes);
		Assert.Equal("", SaveUtils.LoadFullDataForSavedObjects(0, "Duelist"));
	}
}
