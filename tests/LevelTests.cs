/*
 * Drives whole levels through the scene host. Setup builds a level inactive, each test adds the
 * objects it needs, and Begin wakes everything in order so that the manager spawns the player.
 * Saves written with SaveUtils before Setup decide where the level starts and with what state.
 * Reload ends the scene, so a later Setup in the same test builds the level again against what the
 * first pass saved. Touch, Tap and Engine.Run stand in for physics contacts, input and elapsed
 * time, and loadedScenes records each scene the level asks the host to load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class LevelTests : SceneTest
{
	/// <summary>
	/// These fields are replaced by every Setup, so a test that loops over passes works on the
	/// newest level in each pass.
	/// </summary>
	private Player player;
	private GameObject ui, root;
	private CheckPoint first;
	private LuckyGameManager manager;
	private PlayerSpawner spawner;
	private SoundObject music;
	/// <summary>
	/// Stays unset until the first Step call; a later pass makes a new one, because its fresh
	/// spawner has usesCutScene off again.
	/// </summary>
	private CutSceneManager cutScene;

	/// <summary>
	/// Looked up on each read, so it always follows the player of the latest Setup.
	/// </summary>
	private PlayerInputComponent Input => player.GetComponent<PlayerInputComponent>();

	/// <summary>
	/// A level as the scene holds it, built inactive: the manager with its spawner, music and Level/CheckPoints
	/// (checkpoint 1 at x 0), the player under it, the UI with its save sign hidden.
	/// </summary>
	private void Setup(Scene scene, bool village = false)
	{
		player = Prefabs.Player();
		ui = Prefabs.LevelUI(player);
		// The sign starts hidden, so a test can tell when touching a checkpoint turns it on.
		ui.transform.Find("SaveDisplay").GetComponent<SpriteRenderer>().enabled = false;
		root = Prefabs.Make("GameManager");
		// The village flag swaps in LuckyGameVillageManager, which the shop and CloverCreek tests
		// use.
		manager = village ? root.AddComponent<LuckyGameVillageManager>() : root.AddComponent<LuckyGameManager>();
		manager.scene = scene;
		// Keeps the host's loaded level name in step with manager.scene for the code that reads
		// it.
		Application.loadedLevelName = scene.ToString();
		music = Prefabs.Sound("Music", SoundType.BG, root, true);
		manager.backgroundMusics = new List<SoundObject> { music };
		spawner = root.AddComponent<PlayerSpawner>();
		// Level/CheckPoints under the manager is the path CheckPoint<T> looks up, so this must
		// exist before any checkpoint is made.
		Prefabs.Make("CheckPoints", Prefabs.Make("Level", root));
		first = CheckPoint<CheckPoint>(1, 0);
	}

	private T CheckPoint<T>(int number, float x) where T : CheckPoint
	{
		// Named CheckPoint plus its number, placed at the given x on the ground line, with a box
		// collider that Touch checks.
		GameObject go = Prefabs.Make("CheckPoint" + number, root.transform.Find("Level/CheckPoints").gameObject);
		go.transform.position = new Vector3(x, 0, 0);
		Prefabs.Box(go, true);
		T checkPoint = go.AddComponent<T>();
		// The number is set after AddComponent, and before Begin, so the spawner sees it when the
		// level wakes.
		checkPoint.checkPointNumber = number;
		return checkPoint;
	}

	/// <summary>The player and the UI awake first, then the manager, which spawns the player.</summary>
	private void Begin()
	{
		// The player and the UI wake before the manager, and the player is moved under the manager
		// before it wakes, so the spawn finds both.
		player.gameObject.SetActive(true);
		ui.SetActive(true);
		player.transform.parent = root.transform;
		root.SetActive(true);
		// Two engine steps let the spawn finish before a test makes its first assertions.
		Engine.Step(2);
	}

	/// <summary>The scene ends and the host loads it anew, as a reload or a death does.</summary>
	private void Reload()
	{
		Loader.ReloadLevel();
		// One step lets the reload go through; clearing the list afterwards keeps the reload
		// itself out of later checks on loadedScenes.
		Engine.Step();
		loadedScenes.Clear();
	}

	private static void Save(Scene scene, int checkPoint, int cash = 0, int lives = 3)
	{
		// Cash at the start of the level is saved equal to the cash, and lives default to 3.
		SaveUtils.SaveGame(new SaveDataCollection { sceneName = scene, checkPointNumber = checkPoint, cash = cash, cashAtStartOfLevel = cash, livesLeft = lives });
	}

	/// <summary>As the physics does, a disabled trigger hears nothing.</summary>
	private void Touch(Component trigger, string message = "OnTriggerEnter")
	{
		// Example: once a checkpoint disables its collider after saving, a second Touch sends
		// nothing. A component whose object has no collider always gets the message.
		if (!trigger.collider || trigger.collider.enabled) trigger.SendMessage(message, player.collider);
	}

	private T Saved<T>(string name, GameObject go = null) where T : SaveComponent
	{
		// Makes a new object under the manager unless one is given. Village 1 and the name are the
		// keys that LoadFullDataForSavedObjects(1, name) reads back.
		T save = (go ?? Prefabs.Make(name, root)).AddComponent<T>();
		(save.villageNumber, save.objectName) = (1, name);
		return save;
	}

	[Fact]
	public void TheLevelStartsAtTheSavedCheckPointWithTheSavedState()
	{
		SaveUtils.SaveGame(new SaveDataCollection
		{
			sceneName = Scene.Mine, checkPointNumber = 2, luckAmount = 3, cash = 40, cashAtStartOfLevel = 25, livesLeft = 2,
			carryingBoss = BossNames.Morton, isCarryingDeadBoss = true, extraHearts = 1, playerCanUseShotGun = true
		});
		Setup(Scene.Mine);
		CheckPoint two = CheckPoint<CheckPoint>(2, 10);
		Begin();
		// Saved checkpoint 2 sits at x 10, so the player spawns there, and that checkpoint starts
		// with its collider off.
		Assert.Equal(10f, player.transform.position.x, 1);
		Assert.False(two.collider.enabled);
		Assert.Equal((40, 25, 2, 3), (player.GetCash(), player.GetCashAtStartOfLevel(), player.GetLivesLeft(), player.GetLuck()));
		Assert.Equal((BossNames.Morton, true), (player.GetCharacterControl().GetCarryingBoss(), player.GetCharacterControl().IsCarryingDeadBoss()));
		Assert.Equal(SpecialItemTypes.SHOTGUN, player.GetComponent<SpecialItemComponent>().GetCurrentSpecialItemType());
		// One extra heart on top of DEFAULT_HEALTH shows as one more heart sprite in the
		// container.
		Assert.Equal(GameSettings.DEFAULT_HEALTH + 1, SceneUtils.FindObject<HeartContainer>().GetComponentsInChildren<SpriteRenderer>().Length);
		Assert.True(Input.enabled);
		// Puts the static MAX_HEALTH back to its default so the extra heart loaded here does not
		// carry into other tests.
		GameSettings.MAX_HEALTH = GameSettings.DEFAULT_HEALTH;
	}

	/// <summary>Wide ground whose top is 0.7 below the player's start.</summary>
	private void Ground()
	{
		GameObject ground = Prefabs.Make("Ground", root);
		(ground.transform.position, ground.transform.localScale) = (new Vector3(0, -1.2f, 0), new Vector3(1000, 1, 1));
		Prefabs.Box(ground).gameObject.AddComponent<Ground>();
	}

	[Fact]
	public void WithoutASaveTheOpeningCutScenePlaysAndHandsControlBackAndAJumpComesDown()
	{
		Setup(Scene.Mine);
		Ground();
		// With no save, the spawner runs this one-second wait as the opening cutscene.
		Step<WaitForTimeCutSceneComponent>(s => s.waitTime = 1f);
		Begin();
		SpriteRenderer heart = SceneUtils.FindObject<HeartContainer>().GetComponentInChildren<SpriteRenderer>();
		// While the cutscene runs, checkpoint 1, input, hearts and the follow camera are all off;
		// after 1.3 s, input and hearts are back.
		Assert.False(first.collider.enabled || Input.enabled || heart.enabled || SceneUtils.FindObject<FollowCamera2D>().enabled);
		Engine.Run(1.3f);
		Assert.True(Input.enabled && heart.enabled);
		Tap("Jump");
		Engine.Run(0.5f);
		Assert.True(player.transform.position.y > 1f);
		Engine.Run(2f);
		// Two seconds after the jump's peak, the player rests at y -0.2 on the ground, whose top
		// is at -0.7.
		Assert.Equal(-0.2f, player.transform.position.y, 1);
	}

	[Fact]
	public void TouchingACheckPointSavesItOnceShowsTheSaveSignAndSavesItsExtraData()
	{
		// Starts with 10 cash; the test raises it to 30 just before the touch, so a saved 30
		// proves the save came from the touch.
		Save(Scene.Mine, 1, 10);
		Setup(Scene.Mine);
		CheckPoint two = CheckPoint<CheckPoint>(2, 10);
		Animation2D flag = Prefabs.Animation("Flag", two.gameObject, false);
		two.gameObject.AddComponent<Animation>();
		GoldBarCarrier chest = Saved<GoldBarCarrier>("Chest");
		SaveExtraData extra = two.gameObject.AddComponent<SaveExtraData>();
		(extra.saveTmp, extra.extraSaveComponentsToSave) = (true, new SaveComponent[] { chest });
		VillageCheckPoint three = CheckPoint<VillageCheckPoint>(3, 20);
		Begin();
		SpriteRenderer sign = SceneUtils.FindObject<SaveDisplay>().GetComponent<SpriteRenderer>();
		player.SetCash(30);
		player.GetComponent<SpecialItemComponent>().EnableDynamite();
		chest.OnGoldBarPickedUp();
		Touch(two);
		SaveDataCollection saved = SaveUtils.LoadData();
		Assert.Equal((2, 30, 3, true), (saved.checkPointNumber, saved.cash, saved.livesLeft, saved.playerCanThrowDynamite));
		Assert.Equal("False", SaveUtils.LoadFullDataForSavedObjects(1, SaveUtils.TMP_PREFIX + "Chest"));
		Assert.True(sign.enabled && flag.IsPlaying() && !two.collider.enabled);
		// The save sign is gone 2.1 s after the touch.
		Engine.Run(2.1f);
		Assert.False(sign.enabled);

		// The village checkpoint saves 3. After an exit and a reset of the level checkpoint,
		// touching it again still leaves 3 saved.
		Touch(three);
		Assert.Equal(3, SaveUtils.LoadData().checkPointNumber);
		Touch(three, "OnTriggerExit");
		SaveUtils.ResetLevelCheckPoint();
		Touch(three);
		Assert.Equal(3, SaveUtils.LoadData().checkPointNumber);
	}

	[Fact]
	public void StartingAtACheckPointVariantSwitchesTheMusicOrDisablesItsObjects()
	{
		// Written once: no checkpoint is touched in this test, so every pass starts at saved
		// checkpoint 2.
		Save(Scene.Mine, 2);
		for (int variant = 0; variant < 3; variant++)
		{
			Setup(Scene.Mine);
			SoundObject bossMusic = Prefabs.Sound("BossMusic", SoundType.BG, root, true);
			bossMusic.gameObject.SetActive(false);
			manager.backgroundMusics.Add(bossMusic);
			GameObject wall = Prefabs.Make("Wall", root);
			List<SoundObject> oldSongs = new List<SoundObject> { music }, newSongs = new List<SoundObject> { bossMusic };
			if (variant == 0)
			{
				CheckPointThatSwitchesMusic switching = CheckPoint<CheckPointThatSwitchesMusic>(2, 10);
				(switching.oldSongs, switching.newSongs) = (oldSongs, newSongs);
			}
			else if (variant == 1) CheckPoint<CheckPointThatDisabesObjectsOnLoad>(2, 10).gameObjectsToDeActivate = new[] { wall };
			else
			{
				CheckPointThatSwitchesMusicAndDisablesObjects both = CheckPoint<CheckPointThatSwitchesMusicAndDisablesObjects>(2, 10);
				(both.oldSongs, both.newSongs, both.objectsToDisable) = (oldSongs, newSongs, new List<GameObject> { wall });
			}
			Begin();
			// Worked per variant: 0 gives (true, false, true), 1 gives (false, true, false), and 2
			// gives (true, false, false). So switching plays the boss music instead of the old
			// song, and disabling hides the wall.
			Assert.Equal((variant != 1, variant == 1, variant == 0), (bossMusic.audio.isPlaying, music.audio.isPlaying, wall.activeSelf));
			// Reload ends each pass so the next Setup builds a fresh level.
			Reload();
		}
	}

	/// <summary>A second set of the player's animations, held inactive until swapped in.</summary>
	private AnimationManager2D NewLook()
	{
		List<string> looks = new List<string>();
		// Copies the names of the player's current animations, so the new set can stand in for the
		// old one when swapped.
		foreach (Transform look in player.transform.Find("BodyContainer/Animations")) looks.Add(look.name);
		AnimationManager2D newLook = Prefabs.Animations(player.transform.Find("BodyContainer").gameObject, looks);
		// Starts inactive, so activeSelf shows whether a swap has happened.
		newLook.gameObject.SetActive(false);
		return newLook;
	}

	private class Townsfolk : MonoBehaviour
	{
		/// <summary>
		/// Records the boss events in the order they arrive, which the test compares.
		/// </summary>
		public readonly List<string> heard = new List<string>();

		private void OnBossBurried() { heard.Add("Burried"); }

		private void OnBossJailed() { heard.Add("Jailed"); }
	}

	[Fact]
	public void ObjectsSavedAtACheckPointAreLoadedAtTheNextLevelStart()
	{
		// Saved once before the loop; pass 0 moves the save on by touching checkpoints 2 and 3,
		// and pass 1 starts from what that left.
		Save(Scene.Mine, 1);
		for (int run = 0; run < 2; run++)
		{
			Setup(Scene.Mine);
			CheckPoint two = CheckPoint<CheckPoint>(2, 10);
			Animation2D poster = Prefabs.Animation("Poster", root, false);
			SpriteRenderer bottle = Prefabs.Make("Bottle", root).AddComponent<SpriteRenderer>();
			bottle.enabled = false;
			Collider gate = Prefabs.Box(Prefabs.Make("Gate", root));
			UIElement map = Prefabs.Make("Map", ui).AddComponent<UIElement>();
			map.gameObject.SetActive(false);
			SaveUIShowed mapSave = Saved<SaveUIShowed>("Map");
			mapSave.uiToSave = map;
			Grave grave = Prefabs.Make("Grave", root).AddComponent<Grave>();
			Prefabs.Box(grave.gameObject, true);
			grave.underTaker = Prefabs.Make("UnderTaker", root).AddComponent<UnderTaker>();
			AnimationManager2D underTaker = Prefabs.Animations(grave.underTaker.gameObject, new[] { "Standing", "Burried" });
			Prefabs.Make("TalkTrigger", grave.underTaker.gameObject).AddComponent<TriggerListener>();
			player.gameObject.AddComponent<ShadowComponent>();
			Prefabs.Make("ShadowAnimations", player.gameObject);
			AnimationManager2D newLook = NewLook();
			Saved<SwappedAnimationSaveComponent>("Look", player.gameObject).newAnimationManager = newLook;
			UIElement bracelet = Prefabs.Make("Bracelet", ui).AddComponent<UIElement>();
			bracelet.gameObject.AddComponent<LuckBracelet>().luckLootSlots = new Animation2D[0];
			bracelet.gameObject.SetActive(false);
			Saved<SaveBraceletUIShowed>("Bracelet").braceletToSave = bracelet;
			Collider fence = Prefabs.Box(Prefabs.Make("Fence", root));
			CheckPoint three = CheckPoint<CheckPoint>(3, 20);
			// Checkpoint 3 saves the fence's collider state through IntroExtraSaveData, apart from
			// checkpoint 2's list below.
			three.gameObject.AddComponent<IntroExtraSaveData>().disableColliderSavedComponent = Saved<DisableColliderSavedComponent>("Fence", fence.gameObject);
			Jail jail = Prefabs.Make("Jail", root).AddComponent<Jail>();
			jail.gameObject.AddComponent<Animation>();
			Prefabs.Box(jail.gameObject, true);
			jail.bossInJail = Prefabs.Make("Boss", jail.gameObject);
			jail.bossInJail.SetActive(false);
			Townsfolk townsfolk = Prefabs.Make("Townsfolk", root).AddComponent<Townsfolk>();
			grave.AddEventListener(townsfolk.gameObject);
			jail.AddEventListener(townsfolk.gameObject);
			DuelistSaveComponent duelist = Saved<DuelistSaveComponent>("Duelist");
			// Touching checkpoint 2 saves each component in this list.
			two.gameObject.AddComponent<SaveExtraData>().extraSaveComponentsToSave = new SaveComponent[] {
				Saved<Animation2DSaveComponent>("Poster", poster.gameObject), Saved<SpriteSaveComponent>("Bottle", bottle.gameObject),
				Saved<DisableColliderSavedComponent>("Gate", gate.gameObject), mapSave, duelist,
				Saved<GraveSaveComponent>("Grave", grave.gameObject), Saved<JailSaveComponent>("Jail", jail.gameObject),
				Saved<UnderTakerSaveComponent>("UnderTaker", grave.underTaker.gameObject) };
			Begin();
			// Pass 0 changes the poster frame, the bottle, the gate and the duelist, touches both
			// checkpoints, and reloads. Pass 1 rebuilds the same level and checks the loaded
			// state.
			if (run == 0)
			{
				poster.SetCurrentFrame(2);
				(bottle.enabled, gate.enabled) = (true, false);
				duelist.SetDead(true);
				Touch(two);
				Touch(three);
				Reload();
				continue;
			}
			// Some state is applied at once on load, but the undertaker's burial only shows after
			// 0.6 s.
			Assert.False(Plays(underTaker, "Burried") || fence.enabled);
			Assert.True(newLook.gameObject.activeSelf && bracelet.gameObject.activeSelf);
			Assert.False(player.transform.Find("ShadowAnimations").gameObject.activeSelf);
			Engine.Run(0.6f);
			Assert.True(Plays(underTaker, "Burried"));
			Assert.Equal(2, poster.GetCurrentFrame());
			Assert.True(bottle.enabled && map.gameObject.activeSelf && jail.bossInJail.activeSelf);
			Assert.False(gate.enabled || duelist.gameObject.activeSelf || grave.collider.enabled || jail.collider.enabled);
			// The grave's event reaches the townsfolk before the jail's.
			Assert.Equal(new[] { "Burried", "Jailed" }, townsfolk.heard);
		}
	}

	[Fact]
	public void ABoughtItemATakenPosterAndAPickedVinylStayGoneAtTheNextLevelStart()
	{
		// Shop save with 50 cash, so buying the 30-cash shield leaves 20.
		Save(Scene.Shop, 1, 50);
		for (int run = 0; run < 2; run++)
		{
			Setup(Scene.Shop, true);
			ShopItem item = Prefabs.Make("Shield", root).AddComponent<ShopItem>();
			item.price = 30;
			Prefabs.Box(item.gameObject, true);
			TextMesh price = Prefabs.Text("Price", "", Prefabs.Make("Display", item.gameObject));
			GameObject loot = Prefabs.Make("ShieldLoot");
			Prefabs.Body(loot, true);
			// The loot is registered with Engine.Prefab, so the shop can make a copy when the item
			// is bought.
			item.shopItemLoot = Engine.Prefab(loot.AddComponent<Loot>());
			Saved<ShopItemSaveComponent>("Shield", item.gameObject);
			WantedPoster poster = Prefabs.Make("WantedPoster", Saved<WantedPosterStateSaveComponent>("Poster").gameObject).AddComponent<WantedPoster>();
			GameObject sounds = Prefabs.Make("Sounds", poster.gameObject);
			Prefabs.Sound("TakePoster", SoundType.FX, sounds);
			Prefabs.Sound("TurnPoster", SoundType.FX, sounds);
			poster.wantedPosterInUI = Prefabs.Make("PosterInUI", ui).AddComponent<SpriteRenderer>();
			poster.wantedPosterInUI.enabled = false;
			VinylSaveComponent spot = Saved<VinylSaveComponent>("Vinyl3");
			Begin();
			if (run == 0)
			{
				// Standing at the item and pressing Shoot buys it.
				Touch(item);
				Tap("Shoot");
				Assert.Equal(20, player.GetCash());
				poster.DispatchMessage("OnPosterTaken");
				spot.SendMessage("OnVinylPickedUp", "3");
				Reload();
				continue;
			}
			// After the reload, the bought item reads "sold out!" and its collider is off. The
			// taken poster stays out of the level but is shown in the UI, and the vinyl spot
			// counts as collected.
			Assert.Equal("sold out!", price.text);
			Assert.False(item.collider.enabled || poster.gameObject.activeInHierarchy);
			Assert.True(poster.wantedPosterInUI.enabled && spot.HasBeenCollected());
		}
	}

	private void Die()
	{
		// Deals MAX_HEALTH damage, enough to take every heart in one hit.
		player.OnHit(0, GameSettings.MAX_HEALTH);
	}

	[Fact]
	public void DyingWithLivesLeftReloadsTheLevelAtTheLastCheckPoint()
	{
		Save(Scene.Mine, 2, 10, 2);
		Setup(Scene.Mine);
		CheckPoint<CheckPoint>(2, 10);
		Begin();
		Die();
		// The reload comes between 3.0 and 3.3 s after death. It keeps checkpoint 2 and lowers the
		// saved lives from 2 to 1.
		Engine.Run(3f);
		Assert.Empty(loadedScenes);
		Engine.Run(0.3f);
		Assert.Equal(new[] { "Mine" }, loadedScenes);
		SaveDataCollection saved = SaveUtils.LoadData();
		Assert.Equal((2, 1), (saved.checkPointNumber, saved.livesLeft));
	}

	[Fact]
	public void DyingOnTheLastLifeFallsBackToCheckPointOneDropsTemporaryDataAndShowsGameOver()
	{
		// One life left and a shield owned; cash 40 against 25 at the start of the level shows
		// which of the two survives death.
		SaveUtils.SaveGame(new SaveDataCollection { sceneName = Scene.Mine, checkPointNumber = 3, cash = 40, cashAtStartOfLevel = 25, livesLeft = 1, playerCanUseShield = true });
		SaveUtils.SaveDataForSavedObjects(1, SaveUtils.TMP_PREFIX + "Chest", "False");
		SaveUtils.SaveDataForSavedObjects(1, "Gate", "False");
		Setup(Scene.Mine);
		CheckPoint<CheckPoint>(3, 10);
		DropContainer drops = Prefabs.Make("Chest", root).AddComponent<DropContainer>();
		drops.dropsGoldBar = true;
		Saved<GoldBarCarrier>("Chest", drops.gameObject).dropContainerWithGold = drops;
		Collider gate = Prefabs.Box(Prefabs.Make("Gate", root));
		Saved<DisableColliderSavedComponent>("Gate", gate.gameObject);
		Begin();
		// At start, the saved "False" entries are applied: the chest drops no gold bar and the
		// gate's collider is off.
		Assert.False(drops.dropsGoldBar || gate.enabled);
		GameOverScreen gameOver = SceneUtils.FindObject<GameOverScreen>();
		Die();
		// The joined text is empty only when both the temporary chest entry and the gate entry
		// load back empty.
		Assert.Equal("", SaveUtils.LoadFullDataForSavedObjects(1, SaveUtils.TMP_PREFIX + "Chest") + SaveUtils.LoadFullDataForSavedObjects(1, "Gate"));
		SaveDataCollection saved = SaveUtils.LoadData();
		// The last death resets the save to checkpoint 1 with full lives. It rolls cash back to
		// the 25 held at the start of the level and drops the shield.
		Assert.Equal((1, GameSettings.MAX_LIVES, 25, false), (saved.checkPointNumber, saved.livesLeft, saved.cash, saved.playerCanUseShield));
		Assert.Equal("2", gameOver.checkPointDisplay.GetComponent<TextMesh>().text);
		Engine.Run(3.3f);
		// By 3.3 s the game-over menu is up, and no scene has been asked for.
		Assert.True(gameOver.gameOverMenu.gameObject.activeSelf);
		Assert.Empty(loadedScenes);
	}

	private Door Door(Scene target, int checkPoint, float x)
	{
		Door door = Prefabs.Make("Door" + target, root).AddComponent<Door>();
		door.transform.position = new Vector3(x, 0, 0);
		(door.doorTargetScene, door.targetCheckPointNumber) = (target, checkPoint);
		// The enter trigger is a child named DoorTrigger, which the test touches through Find.
		Prefabs.Box(Prefabs.Make("DoorTrigger", door.gameObject), true).gameObject.AddComponent<TriggerListener>();
		return door;
	}

	[Fact]
	public void EnteringADoorSavesItsTargetAndLoadsItWhileALockedDoorOnlyShowsItsHint()
	{
		Save(Scene.CloverCreek, 1, 10);
		Setup(Scene.CloverCreek, true);
		Door saloon = Door(Scene.Saloon, 2, 5), jail = Door(Scene.Jail, 1, 15);
		jail.isLocked = true;
		SpriteRenderer hint = Prefabs.Make("Hint", jail.gameObject).AddComponent<SpriteRenderer>();
		hint.enabled = false;
		jail.onDoorLockedTutorialComponent = hint.gameObject.AddComponent<SimpleTutorialComponent>();
		Begin();
		// Standing at the locked jail door and pressing DoorEnter only shows its hint. A second
		// later nothing has loaded and the save still names CloverCreek.
		Touch(jail.transform.Find("DoorTrigger"));
		Tap("DoorEnter");
		Assert.True(hint.enabled);
		Touch(jail.transform.Find("DoorTrigger"), "OnTriggerExit");
		Engine.Run(1f);
		Assert.Empty(loadedScenes);
		Assert.Equal(Scene.CloverCreek, SaveUtils.LoadData().sceneName);

		Touch(saloon.transform.Find("DoorTrigger"));
		Tap("DoorEnter");
		SaveDataCollection saved = SaveUtils.LoadData();
		// Entering the saloon door saves its target scene and checkpoint, keeps the cash, and
		// leaves the player at the door's x of 5. The load follows within 0.5 s.
		Assert.Equal((Scene.Saloon, 2, 10), (saved.sceneName, saved.checkPointNumber, saved.cash));
		Assert.Equal(5f, player.transform.position.x, 1);
		Engine.Run(0.5f);
		Assert.Equal(new[] { "Saloon" }, loadedScenes);
	}

	[Fact]
	public void EnteringTheOpenedLevelEndStartsEachLevelFinisherOnceWhichSavesTheStartOfTheNextSceneAndLoadsIt()
	{
		for (int kind = 0; kind < 3; kind++)
		{
			// Saved anew each pass, because the previous pass left Desert in the save.
			Save(Scene.Mine, 1, 10);
			Setup(Scene.Mine);
			GameObject end = Prefabs.Make("EndCutScene", root);
			Collider wayOut = Prefabs.Box(end, true);
			// The way out starts closed; enabling it below stands in for the level opening its
			// end.
			wayOut.enabled = false;
			end.AddComponent<CutSceneManager>();
			end.AddComponent<LevelFinisher>().nextScene = Scene.Desert;
			TriggerListener target = Target("Target");
			CharacterControl control = player.GetCharacterControl();
			// Kind 0 walks the player to a move target, kind 1 fades the screen out through the UI
			// fader, and kind 2 finishes after a set time.
			if (kind == 0) (end.AddComponent<LevelFinisherCutScene>().characterControl, end.GetComponent<LevelFinisherCutScene>().moveTarget) = (control, target);
			else if (kind == 1) end.AddComponent<LevelFadeOutFinisherCutScene>().fader = ui.transform.Find("FullScreenFade").GetComponent<Fading2D>();
			else end.AddComponent<LevelTimedFinisher>().characterControl = control;
			Begin();
			player.SetCash(20);
			wayOut.enabled = true;
			Touch(wayOut);
			Engine.Run(1f);
			// After one second, input is off and the way out has closed, so the finisher starts
			// only once.
			Assert.False(Input.enabled || wayOut.enabled);
			if (kind == 0)
			{
				Assert.True(player.transform.position.x > 1f);
				// Kind 0 needs the player to reach its target before it goes on; the other kinds
				// need no touch.
				Touch(target);
			}
			Engine.Run(4f);
			SaveDataCollection saved = SaveUtils.LoadData();
			// The save names the next scene at checkpoint 0, with the current cash of 20 also
			// saved as cash at the start of that level.
			Assert.Equal((Scene.Desert, 0, 20, 20), (saved.sceneName, saved.checkPointNumber, saved.cash, saved.cashAtStartOfLevel));
			Assert.Equal(new[] { "Desert" }, loadedScenes);
			Reload();
		}
	}

	[Fact]
	public void StartPausesAndResumesToTheTimeScaleBeforeAndThePauseMenuResumesRestartsAndExits()
	{
		Save(Scene.Mine, 1);
		Setup(Scene.Mine);
		Begin();
		GameObject pauseMenu = SceneUtils.FindObject<PauseScreen>().pauseMenu.gameObject;
		// A slow motion started before pausing sets the time scale the pause must restore; the
		// asserts below show 0.3.
		player.transform.Find("Slomos/OnDieSlomo").GetComponent<SlomoComponent>().DoSlomo();
		Tap("Start");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(music.audio.isPlaying || Input.enabled);
		Assert.True(pauseMenu.activeSelf);
		// Two seconds pass while paused, yet resuming still gives 0.3, so the pause holds the slow
		// motion in place.
		Engine.Run(2f);
		Tap("Start");
		Assert.Equal(0.3f, Time.timeScale);
		Assert.True(music.audio.isPlaying && Input.enabled && !pauseMenu.activeSelf);
		Tap("Start");
		// Selecting straight away picks resume: the time scale stays 0.3 and the menu closes.
		Tap("menu_select");
		Assert.Equal(0.3f, Time.timeScale);
		Assert.False(pauseMenu.activeSelf);
		Tap("Start");
		Tap("Vertical=-1");
		Tap("menu_select");
		// Down then select restarts: the time scale goes back to 1 and Mine is asked for again.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(new[] { "Mine" }, loadedScenes);
		loadedScenes.Clear();
		// The test rebuilds the level itself, since the host only records the request.
		Setup(Scene.Mine);
		Begin();
		Tap("Start");
		Tap("Vertical=1");
		// Up then select leaves for MenuScene, again with a time scale of 1.
		Tap("menu_select");
		Assert.Equal(new[] { "MenuScene" }, loadedScenes);
		Assert.Equal(1f, Time.timeScale);
	}

	private void OpeningCutScene()
	{
		spawner.usesCutScene = true;
		// The cutscene object lives under the manager; each Step adds a child to it.
		cutScene = spawner.cutSceneAtStartOfLevel = Prefabs.Make("CutScene", root).AddComponent<CutSceneManager>();
	}

	/// <summary>A step of the level's opening cutscene, made on first use, set by set.</summary>
	private T Step<T>(Action<T> set = null) where T : CutSceneComponent
	{
		// The first Step of a level switches the opening cutscene on, so a level with no Step
		// spawns the player without one.
		if (!spawner.usesCutScene) OpeningCutScene();
		// Each step is a child named after its type, added in call order; the timings in these
		// tests expect the steps to play in that order.
		T step = Prefabs.Make(typeof(T).Name, cutScene.gameObject).AddComponent<T>();
		set?.Invoke(step);
		return step;
	}

	private TriggerListener Target(string name)
	{
		// A trigger box whose TriggerListener marks where a move step ends once it is touched.
		return Prefabs.Box(Prefabs.Make(name, root), true).gameObject.AddComponent<TriggerListener>();
	}

	private WeatherManager Weather()
	{
		WeatherManager weather = Prefabs.Make("Weather", root).AddComponent<WeatherManager>();
		// One child per WeatherType name, so Shows can check each weather by its activeSelf.
		foreach (string name in Enum.GetNames(typeof(WeatherType))) Prefabs.Make(name, weather.gameObject);
		return weather;
	}

	private static bool Shows(WeatherManager weather, WeatherType type)
	{
		return weather.transform.Find(type.ToString()).gameObject.activeSelf;
	}

	private static bool Plays(AnimationManager2D animations, string name)
	{
		// Expects a child named after the animation carrying an Animation2D.
		return animations.transform.Find(name).GetComponent<Animation2D>().IsPlaying();
	}

	[Fact]
	public void CutSceneStepsActOnThePlayerAndAnotherCharacter()
	{
		Setup(Scene.Mine);
		// Set on the manager here; the final Start press checks that pausing works after the
		// cutscene hands control back.
		manager.isPauseDisabledInEditor = true;
		Ground();
		CharacterControl control = player.GetCharacterControl();
		WeatherManager weather = Weather();
		GameObject duelist = Prefabs.Make("Duelist", root);
		Prefabs.Body(duelist);
		Collider duelistBody = Prefabs.Box(duelist);
		GameObject container = Prefabs.Make("BodyContainer", duelist);
		container.AddComponent<BodyContainer>();
		AnimationManager2D duelistAnimations = Prefabs.Animations(container, new[] { "Walking", "Idle" });
		duelist.AddComponent<DuckComponent>();
		BodyControl duelistControl = duelist.AddComponent<BodyControl>();
		AITurnComponent duelistTurn = duelist.AddComponent<AITurnComponent>();
		AnimationManager2D newLook = NewLook();
		TriggerListener[] targets = { Target("T1"), Target("T2"), Target("T3"), Target("T4") };

		Step<TurnAroundCutSceneComponent>(s => (s.aiTurnComponent, s.directionToTurnIn) = (duelistTurn, Direction.LEFT));
		Step<EnablePlayerInputCutscene>(s => (s.alsoEnablePausing, s.alsoEnableUI) = (true, true));
		Step<WaitForTimeCutSceneComponent>(s => s.waitTime = 0.5f);
		Step<PlayerStandStillCutSceneComponent>(s => s.playerControl = control);
		Step<DuckCutSceneComponent>(s => (s.characterControl, s.deactivationTime) = (control, 0.5f));
		Step<DuckCutSceneComponent>(s => (s.characterControl, s.standUp, s.deactivationTime) = (control, true, 0.2f));
		Step<MoveAndDisableFollowCameraCutSceneComponent>(s => (s.characterControl, s.moveTarget, s.walk, s.restoreCamera) = (control, targets[0], true, false));
		Step<MoveAndhChangeWeatherCutSceneComponent>(s => (s.characterControl, s.moveTarget, s.weatherTypes, s.weatherChangeTimeout) =
			(control, targets[1], new List<WeatherType> { WeatherType.CLOUDY, WeatherType.RAINY }, 0.3f));
		Step<MoveWithBodyControlCutSceneComponent>(s => (s.bodyControlToUse, s.animationManager, s.moveTarget) = (duelistControl, duelistAnimations, targets[2]));
		Step<DuelistLeaveTownCutSceneComponent>(s => (s.bodyControlToUse, s.animationManager, s.moveTarget, s.moveDirection) =
			(duelistControl, duelistAnimations, targets[3], Direction.LEFT));
		Step<PlayerShootCutSceneComponent>(s => (s.playerControl, s.deactivateTime) = (control, 1.1f));
		Step<RemoveAllBulletsCutSceneComponent>();
		Step<SwapPlayerAnimationManager>(s => (s.targetCharacterControl, s.newAnimationManager) = (control, newLook));
		Begin();
		Assert.True(Input.enabled && SceneUtils.FindObject<HeartContainer>().GetComponentInChildren<SpriteRenderer>().enabled);
		Assert.Equal(Direction.LEFT, duelistControl.GetDirection());
		// Holding right during the 0.5 s wait moves the player; by 0.7 s the stand-still and duck
		// steps have stopped them and taken input away.
		Engine.Press("Horizontal=1");
		Engine.Run(0.3f);
		Assert.True(player.rigidbody.velocity.x > 0f);
		Engine.Run(0.4f);
		Assert.Equal(0f, player.rigidbody.velocity.x);
		Assert.True(player.GetComponent<DuckComponent>().IsDucking() && !Input.enabled);
		// The stand-up step ends the duck; the walk to T1 then runs at 4 with the follow camera
		// off.
		Engine.Run(0.5f);
		Assert.False(player.GetComponent<DuckComponent>().IsDucking());
		Assert.Equal(4f, player.rigidbody.velocity.x);
		Assert.False(SceneUtils.FindObject<FollowCamera2D>().enabled);
		Touch(targets[0]);
		Engine.Run(0.7f);
		// The weather changes pass cloudy and settle on rainy, 0.3 s apart.
		Assert.True(Shows(weather, WeatherType.RAINY) && !Shows(weather, WeatherType.CLOUDY));
		Touch(targets[1]);
		Engine.Run(0.3f);
		Assert.True(duelist.transform.position.x > 0.5f && Plays(duelistAnimations, "Walking"));
		// The duelist's own body, not the player's, ends its walk to T3.
		targets[2].SendMessage("OnTriggerEnter", duelistBody);
		Engine.Run(0.3f);
		targets[3].SendMessage("OnTriggerEnter", duelistBody);
		Engine.Step(2);
		// Leaving town turns the duelist left; the player's touch of T4 then stops them, idling.
		Assert.True(duelist.rigidbody.velocity.x < 0f);
		Touch(targets[3]);
		Assert.Equal(0f, duelist.rigidbody.velocity.x);
		Assert.True(Plays(duelistAnimations, "Idle"));
		Engine.Run(1.05f);
		// The shooting step is still firing at 1.05 s, with three bullets out. By 1.25 s the
		// bullets are removed and the new look is swapped in.
		Assert.Equal(3, SceneUtils.FindObjects<PlayerBullet>().Count);
		Engine.Run(0.2f);
		Assert.Empty(SceneUtils.FindObjects<PlayerBullet>());
		Assert.True(newLook.gameObject.activeSelf);
		Assert.False(player.transform.Find("BodyContainer/Animations").gameObject.activeSelf);
		Engine.Run(0.5f);
		// Input returns once the steps are done, and with it pausing, so Start stops time.
		Assert.True(Input.enabled);
		Tap("Start");
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void CutSceneStepsMoveZoomAndFollowWithTheCameraAndShowTheCredits()
	{
		Setup(Scene.Mine);
		FollowCamera2D follow = ui.transform.Find("MainCamera").GetComponent<FollowCamera2D>();
		// Sticky following starts on, so the last camera step can be seen turning it off and back
		// on.
		follow.doStickyFollowing = true;
		Camera creditsCamera = Prefabs.Make("CreditsCamera", ui).AddComponent<Camera>();
		Transform saloon = Target("Saloon").transform, rider = Target("Rider").transform;
		(saloon.position, rider.position) = (new Vector3(20, 5, 0), new Vector3(50, 4, 0));
		Step<CameraMoveAndFreezeCutSceneComponent>(s => (s.movePosition, s.moveTime, s.useLinearEaseType) = (saloon, 0.5f, true));
		Step<CameraMoveAndSwapFollowingType>(s => (s.movePosition, s.moveTime, s.unFreezeOnFinished, s.followTypeToSwitchInto) =
			(rider, 0.5f, true, FollowCamera2D.FollowType.HORIZONTAL_AND_VERTICAL));
		Step<CameraZoomCutSceneComponent>(s => (s.cameraToUse2D, s.zoomTarget, s.zoomSize, s.zoomInTime, s.zoomTimeout) = (follow.camera, rider, 2f, 0.5f, 0.3f));
		Step<CameraMoveBackToPlayerAndSwapFollowingType>(s => s.timeOutTime = 0.2f);
		BlackCutSceneBar bar = Step<BlackCutSceneBar>(s => (s.moveTarget, s.moveTime) = (rider, 0.3f));
		TextMesh[] texts = { Prefabs.Text("Code", "Code", ui), Prefabs.Text("Art", "Art", ui) };
		CreditsCutSceneComponentWithCameraFollow credits = Step<CreditsCutSceneComponentWithCameraFollow>(s =>
			(s.allCreditText, s.instantlyShowFirstCredit, s.timeoutBetweenCredits, s.followingCamera, s.objectToFollow) = (new List<TextMesh>(texts), true, 0.3f, creditsCamera, rider));
		SoundObject[] chimes = { Prefabs.Sound("Chime1", SoundType.FX, credits.gameObject), Prefabs.Sound("Chime2", SoundType.FX, credits.gameObject) };
		Begin();
		CameraShaker shaker = SceneUtils.FindObject<CameraShaker>();
		Engine.Run(0.4f);
		Assert.False(follow.enabled);
		// The first move is linear over 0.5 s from the start toward x 20, so at 0.4 s the camera
		// is between 10 and 20 and still frozen.
		Assert.InRange(follow.transform.position.x, 10f, 20f);
		Engine.Run(0.35f);
		Assert.False(follow.enabled);
		Assert.InRange(follow.transform.position.x, 21f, 50f);
		Engine.Run(0.5f);
		// The second move unfreezes on finishing and switches to following both axes. The camera
		// shaker stays off until the zoom ends.
		Assert.Equal(FollowCamera2D.FollowType.HORIZONTAL_AND_VERTICAL, follow.followType);
		Assert.True(follow.enabled && !shaker.canShakeCamera);
		Engine.Run(0.5f);
		// The zoom reaches size 2, after which the shaker can shake again.
		Assert.Equal(2f, follow.camera.orthographicSize, 2);
		Assert.True(shaker.canShakeCamera);
		Engine.Run(0.15f);
		// Moving back to the player returns to horizontal following with sticky following off,
		// then turns sticky following on again after its 0.2 s timeout.
		Assert.Equal(FollowCamera2D.FollowType.HORIZONTAL, follow.followType);
		Assert.False(follow.doStickyFollowing);
		Engine.Run(0.2f);
		Assert.True(follow.doStickyFollowing);
		Engine.Run(0.3f);
		// The black bar reaches the rider's x of 50.
		Assert.Equal(50f, bar.transform.position.x, 1);
		Assert.True(texts[0].gameObject.activeSelf && chimes[0].audio.isPlaying && !texts[1].gameObject.activeSelf);
		// The credits camera follows the rider while the credits run, and each text plays its own
		// chime.
		Assert.Equal(new Vector3(50, 4, 0), creditsCamera.transform.position);
		Engine.Run(0.3f);
		Assert.True(texts[1].gameObject.activeSelf && chimes[1].audio.isPlaying && !texts[0].gameObject.activeSelf);
		Engine.Run(0.3f);
		Assert.False(texts[1].gameObject.activeSelf);
		// With the last credit done, the credits camera goes back to its local origin.
		Assert.Equal(Vector3.zero, creditsCamera.transform.localPosition);
	}

	private Animation UnityAnimation(string name, float length)
	{
		Animation animation = Prefabs.Make(name, root).AddComponent<Animation>();
		// A bare clip of the given length; the 100 s ones keep playing until a step stops them.
		animation.clip = new AnimationClip { length = length };
		animation.gameObject.AddComponent<AnimationListener>();
		return animation;
	}

	[Fact]
	public void CutSceneStepsActOnTheSceneTheWeatherAndTheElevator()
	{
		Setup(Scene.Mine);
		CharacterControl control = player.GetCharacterControl();
		WeatherManager weather = Weather();
		AnimationManager2D saloon = Prefabs.Animations(root, new[] { "Closed", "Open" });
		Animation elevator = UnityAnimation("Elevator", 1f), sign = UnityAnimation("Sign", 0.4f), fan = UnityAnimation("Fan", 100f), wheel = UnityAnimation("Wheel", 100f), sky = UnityAnimation("Sky", 0.2f);
		Step<ChangeAnimationCutSceneComponent>(s => (s.animationManagerToUse, s.newAnimationName) = (saloon, "Open"));
		Step<ChangeWeatherCutSceneComponent>(s => (s.weatherTypes, s.weatherChangeTimeout) = (new List<WeatherType> { WeatherType.RAINY, WeatherType.STORMY }, 0.3f));
		Step<ElevatorCutSceneComponent>(s => s.elevatorAnimation = elevator);
		Step<WaitForElevatorAnimationToCompleteCutSceneComponent>(s => (s.animationToListenTo, s.characterToUnstuck) = (elevator.GetComponent<AnimationListener>(), control));
		Step<UnStuckPlayerAtElevator>(s => (s.characterToUnstuck, s.unstuckTime) = (control, 0.3f));
		Step<PlayOrStopUnityAnimationCutSceneComponent>(s => s.animationToStart = sign);
		Step<WaitForAnimationToCompleteCutSceneComponent>(s => s.animationToListenTo = sign.GetComponent<AnimationListener>());
		Step<ElevatorCutSceneComponent>(s => (s.elevatorAnimation, s.turnOn) = (fan, false));
		Step<PlayOrStopUnityAnimationCutSceneComponent>(s => (s.animationToStart, s.play) = (wheel, false));
		Step<ShowSunAndMoonCutSceneComponent>(s => (s.sunMoonAnimations, s.timeUntillSunDown, s.timeUntillMoonShows, s.timeUntillMoonDown) = (sky, 0.5f, 1f, 1.5f));
		Begin();
		fan.Play();
		wheel.Play();
		// Changing the saloon animation to Open happens as soon as the level starts.
		Assert.True(Plays(saloon, "Open"));
		Engine.Run(0.35f);
		Assert.True(Shows(weather, WeatherType.RAINY) && !Shows(weather, WeatherType.SUNNY));
		Engine.Run(0.3f);
		// Rain shows first, then a storm 0.3 s later.
		Assert.True(Shows(weather, WeatherType.STORMY) && !Shows(weather, WeatherType.RAINY));
		Engine.Run(0.4f);
		Assert.True(elevator.isPlaying);
		player.rigidbody.velocity = new Vector3(3, 0, 0);
		Engine.Step(3);
		// While the elevator runs, the player is held in place.
		Assert.Equal(0f, player.rigidbody.velocity.x);
		Engine.Run(0.85f);
		player.rigidbody.velocity = new Vector3(3, 0, 0);
		Engine.Run(0.15f);
		// With the elevator's 1 s clip over, the unstuck step lets the player move again.
		Assert.Equal(3f, player.rigidbody.velocity.x);
		Assert.True(fan.isPlaying && !sign.isPlaying);
		Engine.Run(0.15f);
		Assert.Equal(0f, player.rigidbody.velocity.x);
		// The sign step plays its 0.4 s clip and the player is held once more. The fan is still
		// playing.
		Assert.True(sign.isPlaying && fan.isPlaying);
		Engine.Run(0.45f);
		// The next two steps stop the fan and the wheel, which had been started by hand.
		Assert.False(fan.isPlaying || wheel.isPlaying);
		Assert.True(sky.isPlaying);
		Engine.Run(0.3f);
		// The sun-and-moon step plays the sky clip at set times after it starts; here the sky has
		// stopped between plays.
		Assert.False(sky.isPlaying);
		Engine.Run(0.25f);
		Assert.True(sky.isPlaying && Input.enabled);
	}
}
