/*
 * Builds a playable level in code and checks the player's movement, weapons, luck, health and
 * pickups against it. Level writes a save, builds the player, the UI and the game manager with its
 * checkpoint, ground and duck, and runs the engine briefly so the manager spawns the player. Tests
 * then press input through the engine or send trigger and collision messages straight to objects
 * through Touch and Hit. After stepping time, they check velocities, shown animations, playing
 * sounds, UI renderers and saved data. The helpers read the fields p and ground, which Level sets,
 * so each test calls Level first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class PlayerTests : SceneTest
{
	/// <summary>
	/// Set by Level; Hit, Touch, Shows, Sounds and Held all read it, so none of them work before
	/// Level runs.
	/// </summary>
	private Player p;
	/// <summary>
	/// The floor's box collider, which tests pass as the other side of landing collisions and of
	/// knife and shield contacts.
	/// </summary>
	private Collider ground;
	/// <summary>
	/// Each drum slot gets these three instances, so Slot can tell a normal, lucky or spent round
	/// apart by reference with Assert.Same.
	/// </summary>
	private readonly Sprite normal = new Sprite(), gold = new Sprite(), shell = new Sprite();

	private static GameObject Make(string name, GameObject parent = null) => Prefabs.Make(name, parent);

	/// <summary>An enemy that only stands there, to be shot, knifed and blown up.</summary>
	private class Target : Enemy
	{
		/// <summary>
		/// Both hooks are empty, so activating or deactivating the target starts no behaviour of
		/// its own.
		/// </summary>
		protected override void OnActivated() { }
		protected override void OnDeactivated() { }
	}

	/// <summary>
	/// A level as its scene holds it, from a save with that luck, lives and shield: the manager with its spawner and
	/// first checkpoint over the player, ground under his feet, the duck, and the level UI. Set as a scene sets them:
	/// the player's throw points and luck trigger types, the drum's sprites, and the carried shotgun, item icons and
	/// coin faces hidden. The player and the UI wake first: the manager's Awake spawns him.
	/// </summary>
	private Player Level(int luck = 0, int lives = 3, bool shield = false)
	{
		// The save is written before anything is built; the luck, lives and shield arguments reach
		// the spawned player, as the shield and luck-meter tests show.
		SaveUtils.SaveGame(new SaveDataCollection { sceneName = Scene.Mine, checkPointNumber = 1, luckAmount = luck, livesLeft = lives, playerCanUseShield = shield });
		// The death test expects this same level name to be loaded again.
		Application.loadedLevelName = "Mine";
		p = Prefabs.Player();
		Transform body = p.transform.Find("BodyContainer");
		DuckComponent duck = p.GetComponent<DuckComponent>();
		// The knife and the dynamite leave from one shared point, and their ducking variants from
		// a second one.
		duck.knifeThrowTransform = duck.dynamiteThrowTransform = Make("ThrowPoint", body.gameObject).transform;
		duck.duckKnifeThrowTransform = duck.duckDynamiteThrowTransform = Make("DuckThrowPoint", body.gameObject).transform;
		duck.shotGunShootTransform = duck.duckShotGunShootTransform = body.Find("ShotGun");
		// The carried shotgun starts hidden, so the shotgun test can see it appear on pickup and
		// vanish while reloading.
		p.GetComponent<SpecialItemComponent>().shotGunSprite.enabled = false;
		// Only enemy bullets are rolled for luck; the luck test relies on a bullet typed BULLET
		// passing through unchanged.
		p.transform.Find("Luck/LuckTrigger").GetComponent<LuckTriggerListener>().luckObjectsTypesApplicable = new List<LuckObjectTypes> { LuckObjectTypes.ENEMY_BULLET };
		GameObject ui = Prefabs.LevelUI(p);
		foreach (UIBullet bullet in ui.transform.Find("BulletDisplay").GetComponent<BulletDisplay>().bullets)
		{
			bullet.normalBullet = normal;
			bullet.luckyBullet = gold;
			bullet.bulletShell = shell;
		}
		// These icons start hidden, so the tests can check that each one appears on pickup and
		// disappears on use.
		foreach (string icon in new[] { "CoinDisplay/Heads", "CoinDisplay/Tails", "DynamiteDisplay/dynamite", "ShotGunDisplay/shotgun", "ShotGunDisplay/Shell1", "ShotGunDisplay/Shell2", "ShieldDisplay/shield" })
			ui.transform.Find(icon).renderer.enabled = false;
		p.gameObject.SetActive(true);
		ui.SetActive(true);
		GameObject root = Make("Game");
		LuckyGameManager manager = root.AddComponent<LuckyGameManager>();
		manager.scene = Scene.Mine;
		manager.backgroundMusics = new List<SoundObject>();
		root.AddComponent<PlayerSpawner>();
		GameObject level = Make("Level", root);
		// Number 1 matches the checkPointNumber in the save, so the spawner has a checkpoint to
		// place the player at.
		Make("CheckPoint", Make("CheckPoints", level)).AddComponent<CheckPoint>().checkPointNumber = 1;
		GameObject floor = Make("Ground", level);
		// The box is 100 wide and 0.2 thick, centred 0.75 below the origin; the jumping test
		// expects the player to settle between -0.1 and 0.2 on it.
		floor.transform.position = new Vector3(0, -0.75f, 0);
		ground = Prefabs.Box(floor);
		ground.size = new Vector3(100, 0.2f, 1);
		floor.AddComponent<Ground>();
		GameObject duckCompanion = Make("Duck", level);
		// The duck's start action and its single available action are both FLYIDLE, so the start
		// action has a match.
		Make("Actions", duckCompanion).AddComponent<DuckAction>().duckActionType = DuckActionType.FLYIDLE;
		duckCompanion.AddComponent<DuckActionManager>().startDuckActionType = DuckActionType.FLYIDLE;
		p.transform.parent = root.transform;
		root.SetActive(true);
		// With gravity off the player stays where he spawns, and vertical speed changes only when
		// a jump or a test sets it.
		p.rigidbody.useGravity = false;
		// Running 0.3 seconds lets the spawn and the first frames happen before any test input.
		Engine.Run(0.3f);
		return p;
	}

	/// <summary>A falling trigger with a T (a pickup; the extra heart's overlay too), in the scene at position, or a prefab.</summary>
	private static T Item<T>(string name, Vector3 position = default, bool prefab = false) where T : Component
	{
		GameObject go = Make(name);
		Prefabs.Body(go, true);
		Prefabs.Box(go, true);
		Make("Overlay", go).AddComponent<SpriteRenderer>();
		go.transform.position = position;
		T item = go.AddComponent<T>();
		// A prefab copy is returned inactive and is used as a loot template; otherwise the item is
		// activated in the scene.
		if (prefab) return Engine.Prefab(item);
		go.SetActive(true);
		return item;
	}

	/// <summary>An enemy with blood (unless told not), a vital point and loot: coins (5 to 10), a point of luck, a heart and a life.</summary>
	private static Target Enemy(Vector3 position, int health, bool blood = true)
	{
		GameObject go = Make("Enemy");
		Prefabs.Body(go);
		Prefabs.Box(go);
		Make("VitalPoint", Make("BodyContainer", go));
		// The knife test passes blood: false, so its kill leaves no blood objects behind.
		if (blood) Make("Blood", go).AddComponent<BloodSpawner>().bloodDrop = Prefabs.Thing("BloodDrop").rigidbody;
		DropContainer loot = Make("Loot", go).AddComponent<DropContainer>();
		loot.moneyDrop = Item<MoneyDrop>("Coin", prefab: true);
		loot.luckyPickup = Item<LuckyPickup>("LuckyPickup", prefab: true);
		loot.heartDrop = Item<HeartDrop>("HeartDrop", prefab: true);
		loot.lifeDrop = Item<LifeDrop>("LifeDrop", prefab: true);
		// One luck point, a 100 percent heart chance and a guaranteed life make the loot test's
		// counts exact: one of each.
		loot.amountOfLuckDropped = 1;
		loot.dropHeartChance = 100;
		loot.dropsLife = true;
		go.transform.position = position;
		Target enemy = go.AddComponent<Target>();
		// Health is the damage needed to kill: 1 dies to one bullet or knife, and 6 survives one
		// 5-point blast with 1 left.
		enemy.health = health;
		go.SetActive(true);
		return enemy;
	}

	private static EnemyBullet EnemyBullet()
	{
		EnemyBullet prefab = Prefabs.BulletPrefab<EnemyBullet>("EnemyBullet");
		// The type is set on the prefab before Instantiate, so each copy is one that the player's
		// luck trigger applies to.
		prefab.luckObjectTypes = LuckObjectTypes.ENEMY_BULLET;
		return UnityEngine.Object.Instantiate(prefab);
	}

	/// <summary>An enemy bullet enters the player.</summary>
	private void Hit()
	{
		// The message is sent directly instead of waiting for physics contact, and the one step
		// lets its effects apply before the asserts.
		EnemyBullet().SendMessage("OnTriggerEnter", p.collider);
		Engine.Step();
	}

	private void Touch(Component item, Collider by = null)
	{
		// Unity's bool conversion on Component makes a null collider fall back to the player's
		// body; drops that react to feet get the feet collider.
		item.SendMessage("OnTriggerEnter", by ? by : p.collider);
		Engine.Step();
	}

	/// <summary>
	/// An animation counts as shown when its renderer under BodyContainer/Animations is enabled.
	/// </summary>
	private bool Shows(string animation) => p.transform.Find("BodyContainer/Animations/" + animation).renderer.enabled;

	private bool Sounds(string sound) => p.transform.Find("Sounds/" + sound).audio.isPlaying;

	private static Renderer Ui(string path) => GameObject.Find("UICamera/" + path).renderer;

	/// <summary>
	/// Counts enabled heart sprites; a new level with the default maximum shows 3.
	/// </summary>
	private static int Hearts() => GameObject.Find("UICamera/Hearts").GetComponentsInChildren<SpriteRenderer>().Count(h => h.enabled);

	private static List<UIBullet> Drum() => GameObject.Find("UICamera/BulletDisplay").GetComponent<BulletDisplay>().bullets;

	/// <summary>
	/// A hidden slot reads as null, which is how an emptied drum looks after Reload.
	/// </summary>
	private static Sprite Slot(UIBullet bullet) => bullet.renderer.enabled ? ((SpriteRenderer)bullet.renderer).sprite : null;

	private static List<T> All<T>() where T : Component => SceneUtils.FindObjects<T>();

	private SpecialItemTypes Held() => p.GetComponent<SpecialItemComponent>().GetCurrentSpecialItemType();

	[Fact]
	public void MovingRunsTheWayPressedAndDuckingSlowsItUntilReleased()
	{
		Level();
		Engine.Press("Horizontal=1");
		Engine.Run(0.5f);
		// Running speed is 5, so 0.5 seconds of movement covers about 2.5 units, inside the
		// checked range of 2 to 3.
		Assert.Equal(5f, p.rigidbody.velocity.x);
		Assert.InRange(p.transform.position.x, 2f, 3f);
		Assert.True(Shows("Running-Idle"));
		// Holding Down while moving slows the player to 2 and turns the body to face left;
		// releasing only Down restores full speed.
		Engine.Press("Horizontal=-1", "Down");
		Engine.Step(2);
		Assert.Equal(-2f, p.rigidbody.velocity.x);
		Assert.True(p.transform.Find("BodyContainer").right.x < 0);
		Assert.True(Shows("Ducking-Idle"));
		Engine.Press("Horizontal=-1");
		Engine.Step(2);
		Assert.Equal(-5f, p.rigidbody.velocity.x);
		Engine.Press();
		Engine.Step(2);
		Assert.Equal(0f, p.rigidbody.velocity.x);
		Assert.True(Shows("Standing-Idle"));
	}

	[Fact]
	public void JumpingLeavesTheGroundOncePerPressAndLandsOnGround()
	{
		Level();
		Engine.Press("Jump");
		Engine.Run(0.5f);
		Assert.Equal(10f, p.rigidbody.velocity.y);
		Assert.True(Shows("Jumping-Idle"));
		Assert.True(Sounds("OnJumpSound"));
		Engine.Press();
		Engine.Step();
		// With gravity off the upward speed stays 10 anyway, so this only shows that a tap in
		// mid-air does not change it.
		Tap("Jump");
		Assert.Equal(10f, p.rigidbody.velocity.y);
		// A falling speed of -2 is set by hand because gravity is off.
		p.rigidbody.velocity = new Vector3(0, -2, 0);
		JumpComponent jump = p.GetComponent<JumpComponent>();
		// The loop is capped at 300 steps, so a missed landing fails the next assert instead of
		// hanging.
		for (int i = 0; i < 300 && jump.GetJumpState() != JumpComponent.JumpState.ONGROUND; i++) Engine.Step();
		Assert.Equal(JumpComponent.JumpState.ONGROUND, jump.GetJumpState());
		Assert.InRange(p.transform.position.y, -0.1f, 0.2f);
		Assert.True(Shows("Standing-Idle") || Shows("Standing-Idle-Cycle"));
		p.rigidbody.velocity = Vector3.zero;
		Tap("Jump");
		Assert.Equal(10f, p.rigidbody.velocity.y);
	}

	[Fact]
	public void RollingCarriesTheBodyUntilItsAnimationEndsAndOnlyFromTheGround()
	{
		Level();
		GameObject barrel = Make("Barrel");
		Collider box = Prefabs.Box(barrel);
		barrel.AddComponent<RollCollisionIgnoreComponent>();
		barrel.SetActive(true);
		Tap("Roll");
		Assert.True(p.GetCharacterControl().IsRolling());
		Assert.Equal(10f, p.rigidbody.velocity.x);
		Assert.True(Shows("Standing-Rolling"));
		// While rolling, the barrel's box is ignored by the feet collider, so the roll passes
		// through it.
		Assert.True(Physics.GetIgnoreCollision(box, p.GetFeetCollider()));
		Engine.Press("Horizontal=-1");
		// For these five steps the left input is ignored and the roll keeps its speed of 10.
		Engine.Step(5);
		Assert.Equal(10f, p.rigidbody.velocity.x);
		Engine.Run(0.5f);
		Assert.False(p.GetCharacterControl().IsRolling());
		Assert.Equal(-5f, p.rigidbody.velocity.x);
		Assert.False(Physics.GetIgnoreCollision(box, p.GetFeetCollider()));
		Engine.Press();
		// The tap after the jump leaves the player in the air, and rolling is refused there.
		Tap("Jump");
		Tap("Roll");
		Assert.False(p.GetCharacterControl().IsRolling());
	}

	[Fact]
	public void ShootingEmptiesTheDrumShotByShotAndReloadingRefillsIt()
	{
		Level();
		List<UIBullet> drum = Drum();
		Tap("Shoot");
		PlayerBullet first = Assert.Single(All<PlayerBullet>());
		Assert.Equal(10f, first.rigidbody.velocity.x);
		// The first shot spends the last slot, index 5, which then shows a shell.
		Assert.Same(shell, Slot(drum[5]));
		Assert.True(Shows("Standing-Shooting"));
		for (int i = 0; i < 5; i++)
		{
			// Shots are 0.35 seconds apart, so each one falls outside the interval between shots.
			Engine.Run(0.35f);
			Tap("Shoot");
		}
		Assert.Equal(6, All<PlayerBullet>().Count);
		Assert.True(GameObject.Find("UICamera/BulletDisplay/Reload").activeSelf);
		Engine.Run(0.35f);
		// With the drum empty, Shoot fires nothing and the reload animation is shown instead.
		Tap("Shoot");
		Assert.Equal(6, All<PlayerBullet>().Count);
		Assert.True(Shows("Standing-Reload"));
		Tap("Reload");
		Assert.All(drum, b => Assert.Null(Slot(b)));
		// Reloading hides every slot and throws out one shell object for each of the six spent
		// rounds.
		Assert.Equal(6, Engine.Objects.Count(o => o.name.StartsWith("BulletShell")));
		Engine.Run(0.2f);
		// Rounds come back one at a time: after 0.2 seconds only the first slot is refilled, and
		// after a further 1.2 seconds all six are.
		Assert.Same(normal, Slot(drum[0]));
		Assert.Null(Slot(drum[1]));
		Engine.Run(1.2f);
		Assert.All(drum, b => Assert.Same(normal, Slot(b)));
		Assert.False(GameObject.Find("UICamera/BulletDisplay/Reload").activeSelf);
		Tap("Shoot");
		Assert.Equal(7, All<PlayerBullet>().Count);
	}

	[Fact]
	public void LuckyBulletsShowGoldInTheDrumAndFlyAtTheEnemy()
	{
		// With luck 5 and an enemy at height 2, some refilled rounds roll lucky and others do not,
		// and the test checks that both kinds occur.
		Level(luck: 5);
		Enemy(new Vector3(8, 2, 0), 5);
		List<UIBullet> drum = Drum();
		for (int i = 0; i < 6; i++)
		{
			Tap("Shoot");
			Engine.Run(0.35f);
		}
		Tap("Reload");
		Engine.Run(1.5f);
		bool[] lucky = drum.Select(b => Slot(b) == gold).ToArray();
		Assert.Contains(true, lucky);
		Assert.Contains(false, lucky);
		// Rounds are fired from the last slot down to the first, so the i-th shot matches
		// lucky[i]; lucky rounds leave with upward speed, toward the enemy.
		for (int i = 5; i >= 0; i--)
		{
			List<PlayerBullet> before = All<PlayerBullet>();
			Tap("Shoot");
			PlayerBullet bullet = Assert.Single(All<PlayerBullet>().Except(before));
			Assert.Equal(lucky[i], bullet.luckyBullet.enabled && !bullet.normalBullet.enabled);
			Assert.Equal(lucky[i], bullet.rigidbody.velocity.y > 0);
			Engine.Run(0.35f);
		}
		Tap("Reload");
		// Each spent lucky round leaves a lucky shell when the drum is reloaded.
		Assert.Equal(lucky.Count(l => l), Engine.Objects.Count(o => o.name.StartsWith("LuckyBulletShell")));
	}

	[Fact]
	public void TheKnifeFliesFurtherWhenHeldSticksAndIsPickedUpAgain()
	{
		Level();
		Target enemy = Enemy(new Vector3(5, 0, 0), 1, blood: false);
		Renderer icon = Ui("KnifeDisplay/knife");
		Engine.Press("ThrowKnife");
		// Holding the throw for 0.6 seconds throws at 50, while a plain tap throws at 40, as the
		// last assert shows.
		Engine.Run(0.6f);
		Engine.Press();
		Engine.Step();
		Knife knife = Assert.Single(All<Knife>());
		Assert.Equal(50f, knife.rigidbody.velocity.x);
		Assert.False(icon.enabled);
		// Only one knife can be out, so a second throw does nothing.
		Tap("ThrowKnife");
		Assert.Single(All<Knife>());
		// A knife still in flight is not picked up by the player.
		Touch(knife);
		Assert.True(knife);
		Touch(knife, enemy.collider);
		Assert.Same(enemy.transform, knife.transform.parent);
		Assert.True(enemy.IsDead());
		// After 1.1 seconds the dead enemy is removed and the knife it held is released.
		Engine.Run(1.1f);
		Assert.False(enemy);
		Assert.Null(knife.transform.parent);
		Touch(knife, ground);
		Assert.Equal(Vector3.zero, knife.rigidbody.velocity);
		// Once the ground has stopped the knife, the player's touch picks it up and restores the
		// knife icon.
		Touch(knife);
		Assert.False(knife);
		Assert.True(icon.enabled);
		Assert.True(Sounds("OnPickupSound"));
		Tap("ThrowKnife");
		Assert.Equal(40f, Assert.Single(All<Knife>()).rigidbody.velocity.x);
	}

	[Fact]
	public void DynamitePickedUpIsThrownAndItsBlastHitsEachEnemyOnceButNotThePlayer()
	{
		Level();
		Target enemy = Enemy(new Vector3(4, 0, 0), 6);
		DynamiteDrop drop = Item<DynamiteDrop>("DynamiteDrop"), another = Item<DynamiteDrop>("DynamiteDrop");
		Renderer icon = Ui("DynamiteDisplay/dynamite");
		Touch(drop, p.GetFeetCollider());
		Assert.Equal(SpecialItemTypes.DYNAMITE, Held());
		Assert.True(icon.enabled);
		Assert.False(drop);
		// While dynamite is held, a second drop is not taken and stays in the scene.
		Touch(another, p.GetFeetCollider());
		Assert.True(another);
		Tap("SpecialItem");
		Dynamite dynamite = Assert.Single(All<Dynamite>());
		Assert.Equal(6f, dynamite.rigidbody.velocity.x);
		Assert.Equal(SpecialItemTypes.NONE, Held());
		Assert.False(icon.enabled);
		// After the explosion starts, the enemy is entered twice and the player once; health falls
		// from 6 to 1 (one 5-point hit) and all 3 hearts remain.
		dynamite.SendMessage("OnCollisionEnter", new Collision(enemy.collider));
		Touch(dynamite, enemy.collider);
		Touch(dynamite, enemy.collider);
		Touch(dynamite);
		Assert.Equal(1, enemy.health);
		Assert.Equal(3, Hearts());
		Engine.Run(1f);
		Assert.False(dynamite);
		// Once the first stick is gone, the second drop can be picked up.
		Touch(another, p.GetFeetCollider());
		Assert.Equal(SpecialItemTypes.DYNAMITE, Held());
		Assert.True(icon.enabled);
	}

	[Fact]
	public void TheShotGunShootsPelletsUntilItsUsesRunOutAndIsThenDropped()
	{
		Level();
		SpriteRenderer carried = p.GetComponent<SpecialItemComponent>().shotGunSprite;
		List<SpriteRenderer> shells = GameObject.Find("UICamera/ShotGunDisplay").GetComponent<ShotGunDisplay>().shells;
		Touch(Item<ShotGunDrop>("ShotGunDrop"), p.GetFeetCollider());
		Assert.Equal(SpecialItemTypes.SHOTGUN, Held());
		Assert.True(carried.enabled && Ui("ShotGunDisplay/shotgun").enabled);
		Tap("SpecialItem");
		// Each shot fires three pellets and spends one of the two shell icons.
		Assert.Equal(3, All<PlayerBullet>().Count);
		Assert.False(carried.enabled);
		Assert.Equal(new[] { true, false }, shells.Select(s => s.enabled));
		// Firing again at once does nothing, and after 0.5 seconds the carried shotgun shows again
		// as ready.
		Tap("SpecialItem");
		Assert.Equal(3, All<PlayerBullet>().Count);
		Engine.Run(0.5f);
		Assert.True(carried.enabled);
		Tap("SpecialItem");
		Assert.Equal(6, All<PlayerBullet>().Count);
		Assert.Equal(SpecialItemTypes.NONE, Held());
		Assert.False(carried.enabled || shells.Any(s => s.enabled) || Ui("ShotGunDisplay/shotgun").enabled);
		// After its last shot the shotgun is dropped into the scene, and 0.6 seconds later it
		// ignores the player's feet, so it is not picked up again.
		ShotGunDrop dropped = Assert.Single(All<ShotGunDrop>());
		Engine.Run(0.6f);
		Assert.True(Physics.GetIgnoreCollision(p.GetFeetCollider(), dropped.collider));
		Tap("SpecialItem");
		Assert.Equal(6, All<PlayerBullet>().Count);
	}

	[Fact]
	public void TheShieldOfTheSaveIsPlacedAndOnceLandedStopsFiveBullets()
	{
		Level(shield: true);
		Assert.Equal(SpecialItemTypes.SHIELD, Held());
		Assert.True(Ui("ShieldDisplay/shield").enabled);
		Tap("SpecialItem");
		Shield shield = Assert.Single(All<Shield>());
		Assert.Equal(SpecialItemTypes.NONE, Held());
		Assert.False(Ui("ShieldDisplay/shield").enabled);
		Collider trigger = shield.transform.Find("BulletTrigger").collider;
		EnemyBullet early = EnemyBullet();
		// A bullet that reaches the shield before it lands is not stopped.
		Touch(trigger, early.collider);
		Assert.True(early);
		shield.SendMessage("OnCollisionEnter", new Collision(ground));
		// Once landed, the shield destroys each of five bullets and is gone after the fifth.
		for (int i = 0; i < 5; i++)
		{
			Assert.True(shield);
			EnemyBullet bullet = EnemyBullet();
			Touch(trigger, bullet.collider);
			Assert.False(bullet);
		}
		Assert.False(shield);
	}

	[Fact]
	public void AFlippedCoinShowsHeadsOrTailsWhenItLands()
	{
		Level();
		Renderer heads = Ui("CoinDisplay/Heads"), tails = Ui("CoinDisplay/Tails");
		Tap("CoinFlip");
		FlippingCoin coin = Assert.Single(All<FlippingCoin>());
		Assert.True(coin.rigidbody.velocity.y > 0);
		Assert.False(heads.enabled || tails.enabled);
		coin.SendMessage("OnCollisionEnter", new Collision(ground));
		Engine.Step();
		Assert.False(coin);
		// Exactly one face shows after landing, and both faces are hidden again within 2 seconds.
		Assert.True(heads.enabled ^ tails.enabled);
		Engine.Run(2f);
		Assert.False(heads.enabled || tails.enabled);
	}

	[Fact]
	public void LuckPickupsRaiseTheMeterUpToEightAndAHitLowersIt()
	{
		Level(luck: 6);
		Transform bar = GameObject.Find("UICamera/LuckBarContainer").transform;
		Renderer aura = Ui("LuckBarContainer/LuckBar/LuckAura");
		Assert.Equal(6 / 8f, bar.localScale.x);
		// Each pickup waits 1 second first; luck rises 6 to 7 to 8, and a pickup at 8 keeps it at
		// 8 and does not show the aura.
		foreach ((int luck, bool shown) in new[] { (7, true), (8, true), (8, false) })
		{
			Engine.Run(1f);
			LuckyPickup pickup = Item<LuckyPickup>("LuckyPickup", new Vector3(1, 1, 0));
			Touch(pickup);
			Engine.Run(0.2f);
			Assert.False(pickup);
			Assert.Equal(luck, p.GetLuck());
			// The bar's x scale is luck divided by the maximum of 8, for example 7 / 8 = 0.875.
			Assert.Equal(luck / 8f, bar.localScale.x);
			Assert.Equal(shown, aura.enabled);
		}
		Hit();
		Assert.Equal(7, p.GetLuck());
		Assert.Equal(7 / 8f, bar.localScale.x);
	}

	[Fact]
	public void LuckIsRolledOntoEnemyBulletsInTheLuckTriggerAndAlwaysLuckyWinsEveryRoll()
	{
		Level(luck: 0);
		Collider trigger = p.transform.Find("Luck/LuckTrigger").collider;
		Touch(trigger, EnemyBullet().collider);
		Assert.True(Sounds("OnUnLuckSound"));
		// One step of FullLuckActivate makes the next enemy bullet roll lucky without spending
		// luck, which stays 0.
		Engine.Press("FullLuckActivate");
		Engine.Step();
		Engine.Press();
		EnemyBullet bullet = EnemyBullet(), own = EnemyBullet();
		own.luckObjectTypes = LuckObjectTypes.BULLET;
		Touch(trigger, own.collider);
		Assert.True(own.normalBullet.enabled);
		Touch(trigger, bullet.collider);
		Assert.True(bullet.luckyBullet.enabled && !bullet.normalBullet.enabled);
		Assert.True(Sounds("OnLuckSound") && !Sounds("OnUnLuckSound"));
		Assert.Equal(0, p.GetLuck());
	}

	[Fact]
	public void AHitCostsAHeartAndLuckOncePerDamageTimeoutAndTheLastHeartKills()
	{
		Level(luck: 5);
		Assert.Equal(3, Hearts());
		Hit();
		Assert.Equal(2, Hearts());
		Assert.Equal(4, p.GetLuck());
		Assert.True(Sounds("OnHitSound"));
		// A second hit straight away falls inside the damage timeout and costs nothing; after 0.5
		// seconds a hit costs a heart and a point of luck again.
		Hit();
		Assert.Equal(2, Hearts());
		Assert.Equal(4, p.GetLuck());
		Engine.Run(0.5f);
		Hit();
		Assert.Equal(1, Hearts());
		Assert.Equal(3, p.GetLuck());
		Assert.False(p.IsDead());
		Engine.Run(0.5f);
		Hit();
		Assert.True(p.IsDead());
		// Losing the last heart takes a life from 3 to 2, saves it and disables input; within 4
		// seconds the level is loaded again.
		Assert.Equal(2, p.GetLivesLeft());
		Assert.Equal(2, SaveUtils.LoadData().livesLeft);
		Assert.False(p.GetComponent<PlayerInputComponent>().enabled);
		Engine.Run(4f);
		Assert.Equal(new[] { "Mine" }, loadedScenes);
	}

	[Fact]
	public void MoneyAddsCashAndAHeartAndALifeAreRestored()
	{
		Level();
		MoneyDrop coin = Item<MoneyDrop>("Coin");
		Touch(coin);
		Assert.False(coin);
		Assert.Equal(1, p.GetCash());
		Assert.Equal("1", GameObject.Find("UICamera/CashOutput/CashAmount").GetComponent<TextMesh>().text);
		Hit();
		Touch(Item<HeartDrop>("HeartDrop"));
		Assert.Equal(3, Hearts());
		HeartDrop more = Item<HeartDrop>("HeartDrop");
		// A heart picked up at full health is not consumed.
		Touch(more);
		Assert.False(more);
		Engine.Run(0.5f);
		Hit();
		Assert.Equal(2, Hearts());
		LifeDrop life = Item<LifeDrop>("LifeDrop");
		Touch(life);
		Assert.False(life);
		Assert.Equal(4, p.GetLivesLeft());
		// The lives text shows the new count only after about a second.
		Engine.Run(1f);
		Assert.Equal("4", GameObject.Find("UICamera/Lives/LivesAmount").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void TheExtraHeartAndExtraLifeDropsRaiseTheMaximumsAndSave()
	{
		Level();
		try
		{
			Hit();
			Touch(Item<ExtraHeartDrop>("ExtraHeartDrop"));
			Assert.Equal(4, GameSettings.MAX_HEALTH);
			Assert.Equal(4, Hearts());
			Assert.Equal((1, 0), (SaveUtils.LoadData().extraHearts, SaveUtils.LoadData().extraLives));
			Touch(Item<ExtraLifeDrop>("ExtraLifeDrop"));
			Assert.Equal(4, GameSettings.MAX_LIVES);
			Assert.Equal(4, p.GetLivesLeft());
			SaveDataCollection saved = SaveUtils.LoadData();
			Assert.Equal((1, 1, 4, 1), (saved.extraHearts, saved.extraLives, saved.livesLeft, saved.checkPointNumber));
		}
		finally
		{
			// The maximums are static and are changed by the drops, so they are reset here to keep
			// other tests on the defaults.
			GameSettings.MAX_HEALTH = GameSettings.DEFAULT_HEALTH;
			GameSettings.MAX_LIVES = GameSettings.DEFAULT_LIVES;
		}
	}

	[Fact]
	public void AKilledEnemyDropsItsLootFromItsDropContainerEveryLuckyRollAddingACoin()
	{
		Level();
		Tap("FullLuckActivate");
		Target enemy = Enemy(new Vector3(3, 0, 0), 1);
		Tap("Shoot");
		Touch(Assert.Single(All<PlayerBullet>()), enemy.collider);
		Assert.True(enemy.IsDead());
		Assert.Empty(All<MoneyDrop>());
		Engine.Run(1f);
		Assert.False(enemy);
		// With full luck every roll adds a coin, so the drop reaches 10, the top of the 5 to 10
		// range.
		Assert.Equal(10, All<MoneyDrop>().Count);
		Assert.Single(All<LuckyPickup>());
		Assert.Single(All<HeartDrop>());
		Assert.Single(All<LifeDrop>());
		Touch(All<MoneyDrop>()[0]);
		Assert.Equal(1, p.GetCash());
	}
}
