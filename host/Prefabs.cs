/*
 * Builds the game's objects in code: each builder makes inactive GameObjects with Make, adds
 * components and child objects by the names the scripts use, and wires their fields before
 * anything is activated. Small pieces such as Text, Sound, Animation, Box and Body are combined
 * into larger ones: the menus, the action display, the player, its prefabs and the level UI.
 * Unparented objects stay inactive, so the caller decides when a whole tree wakes up. Objects
 * meant to be spawned later are passed through Engine.Prefab, and the value it returns is what
 * gets stored in the owning field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pieces the game's scenes and prefabs are made of, as the scripts look them up (child names,
/// components), for the host's scenes and the tests.
/// </summary>
public static class Prefabs
{
	/// <summary>A new inactive object, under parent when one is given.</summary>
	public static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		// The Unity bool test treats a destroyed parent like none. A child is left active itself
		// but stays inactive in the hierarchy until its inactive root is activated. Only roots are
		// deactivated, so activating one root wakes the whole tree at once.
		if (parent) go.transform.parent = parent.transform;
		else go.SetActive(false);
		return go;
	}

	/// <summary>An object holding a TextMesh with that text.</summary>
	public static TextMesh Text(string name, string text, GameObject parent)
	{
		TextMesh mesh = Make(name, parent).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>A SoundObject with its AudioSource.</summary>
	public static SoundObject Sound(string name, SoundType type, GameObject parent, bool loop = false)
	{
		GameObject go = Make(name, parent);
		AudioSource source = go.AddComponent<AudioSource>();
		source.loop = loop;
		// The source gets a clip of length 1, so each sound has a non-zero duration without any
		// audio data.
		source.clip = new AudioClip { length = 1f };
		SoundObject sound = go.AddComponent<SoundObject>();
		sound.soundType = type;
		return sound;
	}

	/// <summary>A "press (button) to" prompt with its texts and icons.</summary>
	public static PressActionText PressText(string name, GameObject parent)
	{
		GameObject prompt = Make(name, parent);
		// The four named children are created before PressActionText is added, so they already
		// exist under the prompt when the component is added.
		foreach (string part in new[] { "StartOfText", "EndOfText", "XboxIcon", "KeyboardIcon" }) Make(part, prompt);
		return prompt.AddComponent<PressActionText>();
	}

	/// <summary>The on-screen "press (button) to (action)" display.</summary>
	public static PressActionDisplay ActionDisplay(string name, GameObject parent = null)
	{
		GameObject go = Make(name, parent);
		PressActionDisplay display = go.AddComponent<PressActionDisplay>();
		display.actionButtonPrompt = PressText("ActionButton", go);
		display.doorButtonPrompt = PressText("DoorButton", go);
		display.actionText = Text("ActionText", "", go);
		return display;
	}

	/// <summary>A menu with a button, labelled by a TextMesh, for each label.</summary>
	public static T Menu<T, TButton>(string name, GameObject parent, params string[] labels) where T : Menu where TButton : MenuButton
	{
		GameObject root = Make(name, parent);
		T menu = root.AddComponent<T>();
		// Buttons are appended in label order, so menuButtons[i] belongs to labels[i]; TypedMenu
		// relies on this.
		menu.menuButtons = new List<MenuButton>();
		foreach (string label in labels)
		{
			GameObject button = Make(label, root);
			menu.menuButtons.Add(button.AddComponent<TButton>());
			// The label is a child TextMesh of its button, so the button object's own name and its
			// shown text are both the label.
			Text("Label", label, button);
		}
		return menu;
	}

	/// <summary>A frame animation of blank frames, shown through its own SpriteRenderer; its object's name is its name.</summary>
	public static Animation2D Animation(string name, GameObject parent, bool loop = true, int frames = 4)
	{
		GameObject go = Make(name, parent);
		Animation2D animation = go.AddComponent<Animation2D>();
		// The frames are an array of null entries, default 4, so the animation steps through its
		// frame count without drawing any sprite.
		animation.frames = new Sprite[frames];
		animation.loop = loop;
		animation.outputRenderer = go.AddComponent<SpriteRenderer>();
		return animation;
	}

	/// <summary>An AnimationManager2D with an animation of each name; those in once play once.</summary>
	public static AnimationManager2D Animations(GameObject parent, IEnumerable<string> names, params string[] once)
	{
		GameObject go = Make("Animations", parent);
		// An animation loops unless its name appears in once. For example, with once containing
		// "Standing-Reloading", that animation is built with loop false and the others keep
		// looping.
		foreach (string name in names) Animation(name, go, Array.IndexOf(once, name) < 0);
		return go.AddComponent<AnimationManager2D>();
	}

	/// <summary>A box collider, a trigger or not, on go.</summary>
	public static Collider Box(GameObject go, bool trigger = false)
	{
		Collider box = go.AddComponent<BoxCollider>();
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>A rigidbody that moves by its velocity, with gravity or without.</summary>
	public static Rigidbody Body(GameObject go, bool gravity = false)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.useGravity = gravity;
		return body;
	}

	/// <summary>
	/// Every leg pose is joined with every arm suffix, for example "Running" + "-Shooting" gives
	/// "Running-Shooting": 6 × 5 = 30 body animation names.
	/// </summary>
	private static readonly string[] Legs = { "Standing", "Running", "Walking", "Ducking", "Jumping", "Falling" };
	private static readonly string[] Arms = { "-Idle", "-Shooting", "-GunFlashFront", "-Reload", "-Reloading" };

	/// <summary>
	/// The player as the level holds it: body and arms with their animations, feet, the revolver with its
	/// bullets, the shotgun, sounds, fly positions, hat, slomo, and every player component.
	/// </summary>
	public static Player Player(string name = "Player")
	{
		GameObject go = Make(name);
		Body(go, true);
		Box(go);
		GameObject body = Make("BodyContainer", go);
		body.AddComponent<BodyContainer>();
		// Together with the 30 combined names this gives 36 animations before the boss ones.
		List<string> names = new List<string> { "Standing-Idle-Cycle", "Standing-Talking", "Standing-KnifeThrow", "Standing-Rolling", "Standing-PlayingPiano", "DeathAnimation" };
		foreach (string legs in Legs) foreach (string arms in Arms) names.Add(legs + arms);
		// This list marks which of those names play once. "Standing-Idle" is one of the combined
		// names, so it plays once while the other "-Idle" animations loop.
		List<string> once = new List<string> { "Standing-Idle", "Standing-KnifeThrow", "Standing-Rolling", "Standing-PlayingPiano", "DeathAnimation",
			"Standing-GunFlashFront", "Running-GunFlashFront", "Walking-GunFlashFront", "Ducking-GunFlashFront", "Jumping-GunFlashFront", "Falling-GunFlashFront",
			"Standing-Reloading", "Running-Reloading", "Walking-Reloading", "Ducking-Reloading", "Jumping-Reloading", "Falling-Reloading" };
		// With N boss names, once grows from 17 to 17 + N entries, ending with the "Killing-"
		// names.
		foreach (string boss in Enum.GetNames(typeof(BossNames))) once.Add("Killing-" + boss);
		// GetRange takes the last N entries of once, which are exactly the "Killing-" names just
		// added. They become animations too, all of them played once.
		names.AddRange(once.GetRange(once.Count - Enum.GetNames(typeof(BossNames)).Length, Enum.GetNames(typeof(BossNames)).Length));
		Animations(body, names, once.ToArray());
		Make("Feet", body).transform.localPosition = new Vector3(0, -0.45f, 0);
		GameObject arm = Make("RightArm", body);
		GameObject bosses = Make("CarriedBosses", body);
		// These children have a parent, so Make left them active; they are switched off explicitly
		// so they stay hidden when the player is activated.
		foreach (string boss in Enum.GetNames(typeof(BossNames))) Make(boss, bosses).SetActive(false);
		Make("ShieldPosition", body);

		GameObject revolver = Make("Revolver", arm);
		PlayerShootComponent shooter = revolver.AddComponent<PlayerShootComponent>();
		shooter.onShootSound = Sound("ShootSound", SoundType.FX, revolver);
		shooter.onReloadDoneSound = Sound("ReloadDoneSound", SoundType.FX, revolver);
		Gun gun = Make("Gun", revolver).AddComponent<Gun>();
		gun.bulletPrefab = BulletPrefab<PlayerBullet>("Bullet");

		GameObject sounds = Make("Sounds", go);
		foreach (string sound in new[] { "OnDeathSound", "OnHitSound", "OnLuckSound", "OnUnLuckSound", "OnPickupSound", "SpecialOnPickupSound", "OnRollSound", "OnJumpSound" })
			Sound(sound, SoundType.FX, sounds);
		Make("FlyPositions", go).AddComponent<FlyPosition>();
		GameObject hat = Make("HatSprite", go);
		hat.AddComponent<SpriteRenderer>();
		Body(hat, true);
		Box(hat);
		hat.AddComponent<Hat>();
		Make("OnDieSlomo", Make("Slomos", go)).AddComponent<SlomoComponent>();
		foreach (string point in new[] { "Shoulder", "DalveDexDropPoint", "FollowFlyPoint" }) Make(point, go);
		Box(Make("FeetCollider", go), true).gameObject.AddComponent<PlayerFeetCollider>();
		BloodSpawner blood = Make("Blood", go).AddComponent<BloodSpawner>();
		GameObject splats = Make("BloodSplats", go);
		Animation("Splat", splats, false);
		splats.AddComponent<BloodSplats>();
		GameObject luck = Make("Luck", go);
		// The luck trigger is a trigger collider whose listener reacts only to ENEMY_BULLET luck
		// objects.
		Box(Make("LuckTrigger", luck), true).gameObject.AddComponent<LuckTriggerListener>().luckObjectsTypesApplicable =
			new List<LuckObjectTypes> { LuckObjectTypes.ENEMY_BULLET };
		luck.AddComponent<PlayerLuckComponent>();

		BulletShellSpawner shells = go.AddComponent<BulletShellSpawner>();
		shells.bulletShell = Thing("BulletShell");
		shells.luckyBulletShell = Thing("LuckyBulletShell");
		// Thing always adds a Rigidbody, so its rigidbody is present for the blood drop field.
		blood.bloodDrop = Thing("BloodDrop").rigidbody;
		go.AddComponent<ControllerRumbleComponent>();
		DuckComponent duck = go.AddComponent<DuckComponent>();
		// The knife and dynamite throws start from the right arm whether the player is ducking or
		// not.
		duck.knifeThrowTransform = duck.duckKnifeThrowTransform = arm.transform;
		duck.dynamiteThrowTransform = duck.duckDynamiteThrowTransform = arm.transform;
		GameObject muzzle = Make("ShotGunMuzzle", arm);
		Animation("GunFlash", muzzle, false);
		// The shotgun shots start at the muzzle child of the arm, which also holds the gun-flash
		// animation.
		duck.shotGunShootTransform = duck.duckShotGunShootTransform = muzzle.transform;
		go.AddComponent<BodyControl>();
		go.AddComponent<JumpComponent>();
		// The knife has no parent, so it stays an inactive root of its own and is not part of the
		// player's tree.
		GameObject knife = Make("Knife");
		Body(knife, true);
		Knife knifePrefab = knife.AddComponent<Knife>();
		knifePrefab.normalCollider = Box(knife, true);
		go.AddComponent<KnifeThrowComponent>().knifePrefab = Engine.Prefab(knifePrefab);
		SpecialItemComponent items = go.AddComponent<SpecialItemComponent>();
		items.shieldPrefab = ShieldPrefab();
		items.dynamitePrefab = DynamitePrefab<Dynamite>("Dynamite");
		GameObject shotGunDrop = Make("ShotGunDrop");
		Body(shotGunDrop, true);
		Box(shotGunDrop, true);
		items.shotGunPrefab = Engine.Prefab(shotGunDrop.AddComponent<ShotGunDrop>());
		items.shotGunSprite = Make("ShotGunSprite", body).AddComponent<SpriteRenderer>();
		GameObject shotGun = Make("ShotGun", body);
		Animation("GunFlash", shotGun, false);
		Sound("ShootSound", SoundType.FX, shotGun);
		// The shotgun reuses the player's shell prefab instead of creating a second one.
		shotGun.AddComponent<BulletShellSpawner>().bulletShell = shells.bulletShell;
		GameObject pellets = Make("Pellets");
		// Three pellet bullets are moved under one group, so a shotgun shot spawns them together
		// as a single BulletGroup prefab.
		for (int i = 0; i < 3; i++) BulletPrefab<PlayerBullet>("Pellet").transform.parent = pellets.transform;
		shotGun.AddComponent<ShotGun>().shotGunBulletGroup = Engine.Prefab(pellets.AddComponent<BulletGroup>());
		GameObject coin = Make("FlippingCoin");
		Body(coin, true);
		Box(coin);
		CoinFlipComponent coinFlip = go.AddComponent<CoinFlipComponent>();
		coinFlip.flippingCoin = Engine.Prefab(coin.AddComponent<FlippingCoin>());
		// The flip force points straight up, 5 units on y.
		coinFlip.flipForce = new Vector3(0, 5, 0);
		go.AddComponent<CharacterControl>();
		go.AddComponent<PlayerInputComponent>();
		foreach (Type action in new[] { typeof(PlayerTalkComponent), typeof(PlayerShopComponent), typeof(PlayerGambleComponent),
			typeof(PlayerPushCartComponent), typeof(PlayerDoorComponent), typeof(PlayerVilageObjectActionComponent) }) go.AddComponent(action);
		// NormalPlayer is added last, after every other component, and is what the caller gets
		// back.
		return go.AddComponent<NormalPlayer>();
	}

	/// <summary>A prefab of a plain falling thing (shells, blood drops).</summary>
	public static GameObject Thing(string name)
	{
		GameObject go = Make(name);
		Body(go, true);
		go.AddComponent<SpriteRenderer>();
		// The object gets gravity and a sprite, and the prefab is stored as its GameObject.
		return Engine.Prefab(go.transform).gameObject;
	}

	/// <summary>The shield prefab: its bullet trigger, show animation and blink.</summary>
	public static Shield ShieldPrefab()
	{
		GameObject go = Make("Shield");
		// The shield's body has no gravity; its child trigger is what reacts to bullets.
		Body(go);
		Box(go);
		Box(Make("BulletTrigger", go), true).gameObject.AddComponent<TriggerListener>();
		// The show animation plays once and carries a Blink2D on the same object.
		Animation("Show", go, false).gameObject.AddComponent<Blink2D>();
		return Engine.Prefab(go.AddComponent<Shield>());
	}

	/// <summary>A dynamite prefab of type T: body, sprite, explosion animation and sound.</summary>
	public static T DynamitePrefab<T>(string name) where T : Dynamite
	{
		GameObject go = Make(name);
		Body(go, true);
		Box(go);
		Make("Sprite", go).AddComponent<SpriteRenderer>();
		Animation("Explosion", go, false);
		Sound("ExplosionSound", SoundType.FX, go);
		return Engine.Prefab(go.AddComponent<T>());
	}

	/// <summary>A bullet prefab of type T with its normal and lucky sprites.</summary>
	public static T BulletPrefab<T>(string name) where T : Bullet
	{
		GameObject go = Make(name);
		Body(go);
		// The bullet's box is a trigger, and its body has no gravity, so it travels by velocity
		// alone.
		Box(go, true);
		T bullet = go.AddComponent<T>();
		bullet.normalBullet = Make("Normal", go).AddComponent<SpriteRenderer>();
		bullet.luckyBullet = Make("Lucky", go).AddComponent<SpriteRenderer>();
		// Only the normal sprite starts enabled; the lucky one is off until something turns it on.
		bullet.luckyBullet.enabled = false;
		return Engine.Prefab(bullet);
	}

	private static GameObject UIPart(string name, GameObject parent)
	{
		GameObject go = Make(name, parent);
		// Every part made here carries a UIElement next to the display component added afterwards.
		go.AddComponent<UIElement>();
		return go;
	}

	/// <summary>A menu with buttons of these types, labelled by their names.</summary>
	public static T TypedMenu<T>(string name, GameObject parent, params MenuButtonType[] types) where T : Menu
	{
		// Each label is the enum name, for example MenuButtonType.RESTART gives "RESTART".
		T menu = Menu<T, MenuButton>(name, parent, Array.ConvertAll(types, t => t.ToString()));
		// Index i lines up with button i because Menu builds its buttons in label order.
		for (int i = 0; i < types.Length; i++) menu.menuButtons[i].menuButtonType = types[i];
		return menu;
	}

	/// <summary>
	/// A level's UI under "UICamera" (cash, hearts, lives, the revolver's drum, coin, item and luck displays,
	/// gold bars, the action prompt, the save sign, the pause and game-over screens, the full-screen fade)
	/// and the main camera following the player. Built inactive: activate it with the player.
	/// </summary>
	public static GameObject LevelUI(Player player)
	{
		GameObject ui = Make("UICamera");
		ui.AddComponent<Camera>();
		GameObject fade = Make("FullScreenFade", ui);
		// The fade starts fully transparent, so the screen shows normally until something changes
		// its colour.
		fade.AddComponent<SpriteRenderer>().color = Color.clear;
		fade.AddComponent<Fading2D>();

		GameObject cash = UIPart("CashOutput", ui);
		Text("Cash", "Cash", cash);
		Text("CashAmount", "0", cash);
		Sound("NoCashSound", SoundType.FX, cash);
		cash.AddComponent<CashOutput>();
		GameObject heart = Make("Heart");
		heart.AddComponent<SpriteRenderer>();
		// The heart is an unparented inactive object, turned into a prefab that the container uses
		// to make hearts.
		UIPart("Hearts", ui).AddComponent<HeartContainer>().heartPrefab = Engine.Prefab(heart.transform).gameObject;
		GameObject lives = UIPart("Lives", ui);
		Text("LivesAmount", "", lives);
		lives.AddComponent<LivesContainer>();

		GameObject drum = UIPart("BulletDisplay", ui);
		Text("Reload", "", drum);
		GameObject revolver = Make("UI-revolver", drum);
		List<UIBullet> bullets = new List<UIBullet>();
		// Six drum bullets, Bullet0 to Bullet5, are listed in creation order, so bullets[i] is
		// chamber i.
		for (int i = 0; i < 6; i++)
		{
			GameObject bullet = Make("Bullet" + i, revolver);
			bullet.AddComponent<SpriteRenderer>();
			bullet.AddComponent<Fading2D>();
			bullets.Add(bullet.AddComponent<UIBullet>());
		}
		drum.AddComponent<BulletDisplay>().bullets = bullets;

		GameObject coin = UIPart("CoinDisplay", ui);
		Make("Heads", coin).AddComponent<SpriteRenderer>();
		Make("Tails", coin).AddComponent<SpriteRenderer>();
		coin.AddComponent<CoinDisplay>();
		GameObject knife = UIPart("KnifeDisplay", ui);
		Animation("knife", knife, false);
		knife.AddComponent<KnifeDisplay>();
		GameObject dynamite = UIPart("DynamiteDisplay", ui);
		Animation("dynamite", dynamite, false);
		dynamite.AddComponent<DynamiteDisplay>();
		GameObject shotgun = UIPart("ShotGunDisplay", ui);
		Animation("shotgun", shotgun, false);
		ShotGunDisplay shotGunDisplay = shotgun.AddComponent<ShotGunDisplay>();
		// The shotgun display holds exactly two shell sprites.
		shotGunDisplay.shells = new List<SpriteRenderer> { Make("Shell1", shotgun).AddComponent<SpriteRenderer>(), Make("Shell2", shotgun).AddComponent<SpriteRenderer>() };
		GameObject shield = UIPart("ShieldDisplay", ui);
		Animation("shield", shield, false);
		shield.AddComponent<ShieldDisplay>();

		GameObject luck = UIPart("LuckBarContainer", ui);
		GameObject bar = Make("LuckBar", luck);
		bar.AddComponent<MeshRenderer>();
		GameObject aura = Make("LuckAura", bar);
		aura.AddComponent<MeshRenderer>();
		aura.AddComponent<LuckAura>();
		luck.AddComponent<LuckBarContainer>();
		GameObject gold = UIPart("GoldBars", ui);
		Animation("Goldbar", Make("Content", gold), false);
		gold.AddComponent<GoldBarCollectedDisplay>().amountOfGoldBarsOutput = Text("Amount", "0", gold);

		ActionDisplay("PressActionDisplay", ui);
		GameObject save = Make("SaveDisplay", ui);
		// The save sign starts hidden.
		save.AddComponent<SpriteRenderer>().enabled = false;
		save.AddComponent<SaveDisplay>();
		PauseScreen pause = Make("PauseScreen", ui).AddComponent<PauseScreen>();
		pause.pauseMenu = TypedMenu<LuckGamePauseMenu>("PauseMenu", pause.gameObject, MenuButtonType.STARTGAME, MenuButtonType.RESTART, MenuButtonType.EXIT);
		// The menu object is switched off explicitly, so it stays hidden when the UI root is
		// activated, unlike the screens around it.
		pause.pauseMenu.gameObject.SetActive(false);
		GameOverScreen gameOver = Make("GameOverScreen", ui).AddComponent<GameOverScreen>();
		gameOver.checkPointDisplay = Text("CheckPoint", "", gameOver.gameObject).gameObject.AddComponent<CheckPointDisplay>();
		gameOver.gameOverMenu = TypedMenu<LuckGamePauseMenu>("GameOverMenu", gameOver.gameObject, MenuButtonType.RESTART, MenuButtonType.EXIT);
		// The game-over menu is switched off the same way, so it stays hidden until the screen
		// shows it.
		gameOver.gameOverMenu.gameObject.SetActive(false);

		GameObject camera = Make("MainCamera", ui);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraShaker>();
		// The camera follows the given player's GameObject, so a player is needed when building
		// the UI.
		camera.AddComponent<FollowCamera2D>().gameObjectToFollow = player.gameObject;
		return ui;
	}
}
