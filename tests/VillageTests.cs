/*
 * Builds small levels in code and plays them with taps, engine steps and trigger messages sent by
 * hand. The checks cover villagers, the sheriff and wanted poster, the piano and well, the level
 * poster, the shop, records and jukebox, the slot machine, roulette and ducks. Level first writes
 * a save, then builds the player, the UI and the manager's root. It runs a build callback that
 * adds a test's pieces under "Level", and only then activates the root. A test checks what was
 * saved by calling Restart and then Level again with the same builder, which keeps the prefs file
 * but rebuilds the scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class VillageTests : SceneTest
{
	public VillageTests() { GameSettings.IS_USING_LEVELSELECT = false; }

	private static GameObject Make(string name, GameObject parent = null) { return Prefabs.Make(name, parent); }

	/// <summary>
	/// Places the object at (x, 0, 0) and gives it the box from Prefabs.Box with true that every
	/// touchable piece here uses.
	/// </summary>
	private static GameObject Trigger(string name, GameObject parent, float x = 0f)
	{
		GameObject go = Make(name, parent);
		go.transform.position = new Vector3(x, 0, 0);
		Prefabs.Box(go, true);
		return go;
	}

	/// <summary>The player walks into (or out of) that trigger: the engine tells it.</summary>
	private static void Enter(Component target, Player p, string message = "OnTriggerEnter") { target.SendMessage(message, p.collider); }

	/// <summary>A body container holding these (looping) animations.</summary>
	private static void Body(GameObject go, params string[] animations) { Prefabs.Animations(Make("BodyContainer", go), animations).transform.parent.gameObject.AddComponent<BodyContainer>(); }

	/// <summary>
	/// The player has control while its input component is enabled.
	/// </summary>
	private static bool Control(Player p) { return p.GetComponent<PlayerInputComponent>().enabled; }

	private static bool Sounding(Component owner, string sound) { return owner.transform.Find(sound).audio.isPlaying; }

	private static TextMesh Prompt() { return Find<TextMesh>("UICamera/PressActionDisplay/ActionText"); }

	/// <summary>
	/// Finds the named child of the owner's first AnimationManager2D and asks its Animation2D
	/// whether it is playing.
	/// </summary>
	private static bool Playing(Component owner, string animation) { return owner.GetComponentInChildren<AnimationManager2D>().transform.Find(animation).GetComponent<Animation2D>().IsPlaying(); }

	/// <summary>A new start of the game: the scene is gone, the saves are read back from their file.</summary>
	private static void Restart() { Engine.Reset(1); PlayerPrefs.Reload(); }

	/// <summary>
	/// A level (the town, by default) as its scene holds it: the manager with its spawner, music and first
	/// checkpoint, ground, the player and the level UI, from a save with that cash and luck; build adds the
	/// scene's pieces under "Level" before the scene wakes.
	/// </summary>
	private static Player Level(System.Action<GameObject> build = null, int cash = 0, int luck = 10, bool town = true)
	{
		// The save names CloverCreek, checkpoint 1, the given cash and luck, and 3 lives; the
		// manager loads it when it wakes.
		SaveUtils.SaveGame(new SaveDataCollection { sceneName = Scene.CloverCreek, checkPointNumber = 1, cash = cash, luckAmount = luck, livesLeft = 3 });
		// The player and the UI wake before the manager, whose Awake loads the save into them and spawns.
		Player p = Prefabs.Player();
		GameObject ui = Prefabs.LevelUI(p);
		p.gameObject.SetActive(true);
		ui.SetActive(true);
		GameObject root = Make("Town");
		// town picks the village manager and otherwise the plain one. Both get CloverCreek as
		// their scene and the single Music sound as background music.
		LuckyGameManager manager = town ? root.AddComponent<LuckyGameVillageManager>() : root.AddComponent<LuckyGameManager>();
		manager.scene = Scene.CloverCreek;
		manager.backgroundMusics = new List<SoundObject> { Prefabs.Sound("Music", SoundType.BG, root, true) };
		root.AddComponent<PlayerSpawner>();
		GameObject level = Make("Level", root);
		// Checkpoint 1 matches the checkpoint in the save, so the saved checkpoint exists in the
		// level.
		Make("CheckPoint1", Make("CheckPoints", level)).AddComponent<CheckPoint>().checkPointNumber = 1;
		GameObject ground = Make("Ground", level);
		ground.transform.position = new Vector3(0, -0.75f, 0);
		// The ground lies under the player at y -0.75, 100 wide and 0.2 high.
		Prefabs.Box(ground).size = new Vector3(100, 0.2f, 1);
		ground.AddComponent<Ground>();
		p.transform.parent = root.transform;
		if (build != null) build(level);
		root.SetActive(true);
		// Gravity is turned off once the level is active, so the player does not drop during the
		// test.
		p.rigidbody.useGravity = false;
		// Two steps let the newly woken level finish starting before the test acts.
		Engine.Step(2);
		return p;
	}

	/// <summary>A text of these pages, shown in its "TextBox" child.</summary>
	private static TextBoxManager TextBox(string name, GameObject parent, params string[] pages)
	{
		TextBoxManager box = Make(name, parent).AddComponent<TextBoxManager>();
		Prefabs.Text("TextBox", "", box.gameObject);
		box.texts = pages;
		return box;
	}

	private static TextMesh Page(TextBoxManager box) { return box.transform.Find("TextBox").GetComponent<TextMesh>(); }

	private static T Villager<T>(string name, GameObject parent, params string[] pages) where T : Villager
	{
		GameObject go = Make(name, parent);
		// The talk trigger is a child with its own box and a TriggerListener, and tests send enter
		// messages to that child.
		Trigger("TalkTrigger", go).AddComponent<TriggerListener>();
		T villager = go.AddComponent<T>();
		villager.textBoxManager = TextBox("Text", go, pages);
		return villager;
	}

	[Fact]
	public void WalkingUpToAVillagerShowsTalkShootPagesItsTextAndControlComesBackAtTheEnd()
	{
		Villager farmer = null;
		Player p = Level(level => farmer = Villager<Villager>("Farmer", level, "Howdy", "Nice hat"));
		TextMesh page = Page(farmer.textBoxManager);
		Enter(farmer.transform.Find("TalkTrigger"), p);
		Assert.Equal("Talk", Prompt().text);
		Tap("Shoot");
		Assert.True(page.gameObject.activeSelf);
		Assert.Equal("Howdy", page.text);
		// While a page shows, the player plays Standing-Talking.
		Assert.True(Playing(p, "Standing-Talking"));
		Tap("Shoot");
		Assert.Equal("Nice hat", page.text);
		Tap("Shoot");
		// A tap past the last page hides the text box.
		Assert.False(page.gameObject.activeSelf);

		Engine.Run(0.3f);
		// 0.3 s later the talk pose has ended, and walking right moves the player, so control is
		// back.
		Assert.False(Playing(p, "Standing-Talking"));
		Engine.Press("Horizontal=1");
		Engine.Step(10);
		Assert.True(p.transform.position.x > 0.1f);
		Tap("Shoot");
		// Talking again starts from the first page.
		Assert.Equal("Howdy", page.text);
	}

	/// <summary>The sheriff lying with his hidden bottle, drawing, walk to x 1 and saves; the wanted poster, off till drawn.</summary>
	private static Sherrif Sheriff(GameObject level, out WantedPoster poster)
	{
		Sherrif sheriff = Villager<Sherrif>("Sheriff", level, "Let me get up");
		GameObject go = sheriff.gameObject;
		Prefabs.Box(go);
		Prefabs.Animations(go, new[] { "GettingUp", "Walking", "Writing" }, "GettingUp", "Writing");
		sheriff.onDrawingDoneTextBoxManager = TextBox("DoneText", go, "Go get him");
		GameObject bottle = Make("Bottle", level);
		// The bottle starts hidden and is saved under "Bottle"; it is shown once the sheriff has
		// got up.
		bottle.AddComponent<SpriteRenderer>().enabled = false;
		bottle.AddComponent<SpriteSaveComponent>().objectName = "Bottle";
		sheriff.bottle = bottle;
		// The drawing animation starts off, and its state is saved under "Drawing".
		sheriff.drawing = Prefabs.Animation("Drawing", level, false);
		sheriff.drawing.gameObject.AddComponent<Animation2DSaveComponent>().objectName = "Drawing";
		StepTimeoutMovement walk = go.AddComponent<StepTimeoutMovement>();
		// The walk target is a trigger at x 1, where he draws.
		walk.moveTarget = Trigger("PosterSpot", level, 1f).AddComponent<TriggerListener>();
		go.AddComponent<SheriffSaveComponent>().objectName = "Sheriff";

		GameObject saved = Make("WantedPosterSave", level);
		GameObject posterObject = Trigger("WantedPoster", saved);
		GameObject sounds = Make("Sounds", posterObject);
		Prefabs.Sound("TakePoster", SoundType.FX, sounds);
		Prefabs.Sound("TurnPoster", SoundType.FX, sounds);
		poster = posterObject.AddComponent<WantedPoster>();
		poster.bigWantedPoster = Make("BigPoster", posterObject);
		poster.bigWantedPoster.SetActive(false);
		poster.wantedPosterInUI = Make("PosterInUI", level).AddComponent<SpriteRenderer>();
		poster.wantedPosterInUI.enabled = false;
		// The poster's trigger starts off and its state is saved, with the big poster and the UI
		// poster both hidden.
		posterObject.collider.enabled = false;
		saved.AddComponent<WantedPosterStateSaveComponent>().objectName = "WantedPoster";
		return sheriff;
	}

	[Fact]
	public void TheSheriffGetsUpAfterTalkingWalksToThePosterDrawsItAndSavesWhereHeLies()
	{
		Sherrif sheriff = null;
		WantedPoster poster = null;
		Player p = Level(level => sheriff = Sheriff(level, out poster));
		Enter(sheriff.GetTalkTrigger(), p);
		Tap("Shoot");
		// The first tap shows his one page and the second closes it, which makes him get up.
		Tap("Shoot");
		Assert.True(Playing(sheriff, "GettingUp"));
		Engine.Run(0.5f);
		Assert.True(sheriff.bottle.GetComponent<SpriteRenderer>().enabled);
		// Steps up to 100 frames, until he reaches x 1.
		for (int i = 0; i < 100 && sheriff.transform.position.x < 1f; i++) Engine.Step();
		Assert.False(poster.collider.enabled);
		// The target is told he arrived, which starts the writing pose and the drawing.
		sheriff.GetComponent<StepTimeoutMovement>().moveTarget.SendMessage("OnTriggerEnter", sheriff.collider);
		Assert.True(Playing(sheriff, "Writing") && sheriff.drawing.IsPlaying());

		Engine.Run(0.5f);
		Assert.Equal(Sherrif.SherrifState.Laying, sheriff.GetSherrifState());
		// Half a second later he lies again and the poster can be touched.
		Assert.True(poster.collider.enabled);
		Tap("Shoot");
		// Talking to him now shows the after-drawing text.
		Assert.Equal("Go get him", Page(sheriff.onDrawingDoneTextBoxManager).text);

		Restart();
		Level(level => sheriff = Sheriff(level, out poster));
		// After the reload the saved state comes back: he lies at x 1, the bottle shows, the
		// drawing sits on frame 3 and the poster is active.
		Engine.Run(0.6f);
		Assert.Equal(1f, sheriff.transform.position.x, 1);
		Assert.Equal(Sherrif.SherrifState.Laying, sheriff.GetSherrifState());
		Assert.True(sheriff.bottle.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(3, sheriff.drawing.GetCurrentFrame());
		Assert.True(poster.collider.enabled);
	}

	[Fact]
	public void ThreePressesTakeTheWantedPosterWhichShowsOnTheUIAndStaysTakenAfterAReload()
	{
		WantedPoster poster = null;
		Player p = Level(level => Sheriff(level, out poster));
		// The poster's trigger is switched on directly, without the sheriff's drawing.
		poster.collider.enabled = true;
		Enter(poster, p);
		Assert.Equal("Read", Prompt().text);
		Tap("Shoot");
		Assert.True(poster.bigWantedPoster.activeSelf);
		// While the big poster shows, the player has no control. The prompt goes from Read to Flip
		// after 0.6 s, and to Take 0.2 s after flipping.
		Assert.False(Control(p));
		Engine.Run(0.6f);
		Assert.Equal("Flip", Prompt().text);
		Tap("Shoot");
		Engine.Run(0.2f);
		Assert.Equal("Take", Prompt().text);
		Tap("Shoot");
		Assert.True(poster.wantedPosterInUI.enabled);
		// Taking hides the poster, shows it in the UI and gives control back.
		Assert.False(poster.gameObject.activeSelf);
		Assert.True(Control(p));

		Restart();
		Level(level => Sheriff(level, out poster));
		// After a reload the poster stays taken.
		Assert.False(poster.gameObject.activeSelf);
		Assert.True(poster.wantedPosterInUI.enabled);
	}

	[Fact]
	public void ThePianoPlaysOneOfItsSoundsAndTheWellPlaysItsAnimationOnce()
	{
		Piano piano = null;
		WaterWell well = null;
		Player p = Level(level =>
		{
			GameObject sounds = Make("Sounds", Trigger("Piano", level));
			// Three notes sit under Sounds, and Play picks one of them.
			for (int i = 0; i < 3; i++) Prefabs.Sound("Note" + i, SoundType.FX, sounds);
			piano = sounds.transform.parent.gameObject.AddComponent<Piano>();
			well = Trigger("Well", level).AddComponent<WaterWell>();
			well.gameObject.AddComponent<Animation>().clip = new AnimationClip { length = 1f };
		});
		Enter(piano, p);
		Assert.Equal("Play", Prompt().text);
		Tap("Shoot");
		// Exactly one AudioSource under the piano plays, and the player takes the piano pose.
		Assert.Single(piano.GetComponentsInChildren<AudioSource>(), s => s.isPlaying);
		Assert.True(Playing(p, "Standing-PlayingPiano"));

		// The player leaves the piano before walking into the well.
		Enter(piano, p, "OnTriggerExit");
		Enter(well, p);
		Tap("Shoot");
		Engine.Run(0.5f);
		Tap("Shoot");
		Engine.Run(0.5f);
		// About a second after the first tap the 1 s clip is over, and the second tap did not
		// start it again. Only after the well gets OnAnimationDone does a tap play it anew.
		Assert.False(well.animation.isPlaying);
		well.SendMessage("OnAnimationDone");
		Tap("Shoot");
		Assert.True(well.animation.isPlaying);
	}

	[Fact]
	public void TheLevelSelectPosterSavesTheTownOnceAndLoadsItsLevel()
	{
		LevelSelectPoster poster = null;
		Player p = Level(level => poster = Trigger("MinePoster", level).AddComponent<LevelSelectPoster>(), cash: 7);
		poster.sceneToLoad = Scene.Mine;
		Enter(poster, p);
		Assert.Equal("(Re)Play Mine", Prompt().text);
		Tap("Shoot");
		Tap("Shoot");
		SaveDataCollection save = SaveUtils.LoadData();
		// Two taps save the town once, keeping CloverCreek with checkpoint 0 and the cash of 7.
		Assert.Equal((Scene.CloverCreek, 0, 7), (save.sceneName, save.checkPointNumber, save.cash));
		Engine.Run(0.5f);
		// Mine is requested 0.5 s later and the level-select flag is set. The next line clears
		// that static flag so it does not carry into later code.
		Assert.Equal(new[] { "Mine" }, loadedScenes);
		Assert.True(GameSettings.IS_USING_LEVELSELECT);
		GameSettings.IS_USING_LEVELSELECT = false;
	}

	/// <summary>An item for sale under the shopkeeper: its trigger, price display and saved state.</summary>
	private static T ShopItem<T>(string name, GameObject shop, int price, Loot loot, bool saved = true) where T : ShopItem
	{
		GameObject go = Trigger(name, shop);
		Prefabs.Text("Price", "", Make("Display", go));
		T item = go.AddComponent<T>();
		item.price = price;
		item.shopItemLoot = loot;
		// Items with saved true keep their sold state under their own name; the record's state
		// goes through ShopKeeperVinylComponent instead.
		if (saved) go.AddComponent<ShopItemSaveComponent>().objectName = name;
		return item;
	}

	/// <summary>The shopkeeper with his lines, selling dynamite, a horse and record 7 (for the jukebox).</summary>
	private static ShopKeeper Shop(GameObject level)
	{
		ShopKeeper keeper = Villager<ShopKeeper>("ShopKeeper", level, "Welcome");
		keeper.onItemBoughtBoxManager = TextBox("Bought", keeper.gameObject, "Pleasure doing business");
		keeper.onNotEnoughMoneyBoxManager = TextBox("Broke", keeper.gameObject, "Come back with cash");
		GameObject drop = Make("DynamiteDrop");
		Prefabs.Body(drop, true);
		Prefabs.Box(drop, true);
		// Dynamite costs 30 and drops a DynamiteDrop prefab. The horse costs 100 with no loot, and
		// the record costs 20 and holds vinyl "7".
		ShopItem<ShopItem>("Dynamite", keeper.gameObject, 30, Engine.Prefab(drop.AddComponent<DynamiteDrop>()));
		ShopItem<ShopItem>("Horse", keeper.gameObject, 100, null);
		VinylShopItem record = ShopItem<VinylShopItem>("Record", keeper.gameObject, 20, VinylPrefab("7", "Track7", level), false);
		record.vinylPlayer = Jukebox(level);
		ShopKeeperVinylComponent records = Make("Records", level).AddComponent<ShopKeeperVinylComponent>();
		records.shopItems = new List<ShopItem> { record };
		records.objectName = "Records";
		return keeper;
	}

	[Fact]
	public void BuyingWithEnoughCashTakesItGivesTheItemAndSellsOutForGoodARecordJoinsTheCollectionWithoutEnoughTheCashFlashes()
	{
		ShopKeeper keeper = null;
		Player p = Level(level => keeper = Shop(level), cash: 60);
		ShopItem dynamite = keeper.transform.Find("Dynamite").GetComponent<ShopItem>();
		TextMesh price = dynamite.transform.Find("Display/Price").GetComponent<TextMesh>();
		Enter(dynamite, p);
		Assert.Equal("Buy", Prompt().text);
		Tap("Shoot");
		// 60 - 30 leaves 30. The item reads sold out, its trigger is off, and the keeper's bought
		// text shows while control is taken.
		Assert.Equal(30, p.GetCash());
		Assert.Equal("sold out!", price.text);
		Assert.False(dynamite.collider.enabled);
		Assert.Equal("Pleasure doing business", Page(keeper.onItemBoughtBoxManager).text);
		Assert.False(Control(p));
		// Walking into the dropped dynamite makes it the player's special item.
		Enter(SceneUtils.FindObject<DynamiteDrop>(), p);
		Assert.Equal(SpecialItemTypes.DYNAMITE, p.GetComponent<SpecialItemComponent>().GetCurrentSpecialItemType());
		Tap("Shoot");
		Assert.False(keeper.onItemBoughtBoxManager.transform.Find("TextBox").gameObject.activeSelf);
		// A tap closes the bought text and gives control back.
		Assert.True(Control(p));

		Engine.Run(0.5f);
		VinylShopItem record = keeper.GetComponentInChildren<VinylShopItem>();
		Enter(record, p);
		Tap("Shoot");
		Tap("Shoot");
		// The record's price of 20 leaves 10, and its number is saved as collected.
		Assert.Equal(10, p.GetCash());
		Assert.Equal("7", SaveUtils.LoadAllCollectedVinyls());
		Engine.Run(0.5f);
		Enter(record.vinylPlayer, p);
		// At the jukebox, Shoot steps to the bought track.
		Step(record.vinylPlayer, "Shoot", "Track7");

		Enter(keeper.transform.Find("Horse"), p);
		Tap("Shoot");
		TextMesh cash = Find<TextMesh>("UICamera/CashOutput/CashAmount");
		// The horse's 100 is more than the 10 left. The cash turns red, the broke text shows, the
		// horse stays on sale, and the red is gone within 0.6 s.
		Assert.Equal(Color.red, cash.color);
		Assert.Equal("Come back with cash", Page(keeper.onNotEnoughMoneyBoxManager).text);
		Assert.True(keeper.transform.Find("Horse").collider.enabled);
		Engine.Run(0.6f);
		Assert.Equal(Color.white, cash.color);

		Restart();
		Level(level => keeper = Shop(level), cash: 60);
		// After a reload both purchases stay: the dynamite reads sold out and the record's trigger
		// is off.
		Assert.Equal("sold out!", keeper.transform.Find("Dynamite/Display/Price").GetComponent<TextMesh>().text);
		Assert.False(keeper.transform.Find("Dynamite").collider.enabled);
		Assert.False(keeper.transform.Find("Record").collider.enabled);
	}

	private static VinylSong Song(string track, GameObject parent = null)
	{
		GameObject go = Make(track, parent);
		// Each song gets a 60 s clip and a trackName equal to its object's name.
		go.AddComponent<AudioSource>().clip = new AudioClip { length = 60f };
		VinylSong song = go.AddComponent<VinylSong>();
		song.trackName = track;
		return song;
	}

	/// <summary>A record prefab named after its number, with its song, flying to pickupSpot when picked up.</summary>
	private static Vinyl VinylPrefab(string number, string track, GameObject pickupSpot)
	{
		GameObject go = Make(number + "-Vinyl");
		Prefabs.Box(go, true);
		go.AddComponent<Animation>();
		Make("Overlay", Make("Sprite", go)).AddComponent<SpriteRenderer>();
		go.transform.Find("Sprite").gameObject.AddComponent<SpriteRenderer>();
		Prefabs.Sound("Preview", SoundType.FX, go);
		Vinyl vinyl = go.AddComponent<Vinyl>();
		vinyl.numberOfTheVinyl = number;
		vinyl.onPickupPosition = pickupSpot.transform;
		// The song is a prefab of its own that the vinyl holds, and the vinyl is itself returned
		// as a prefab.
		vinyl.song = Engine.Prefab(Song(track));
		return Engine.Prefab(vinyl);
	}

	/// <summary>The jukebox playing "Theme", knowing the records of allVinyls, with its track box and prompts.</summary>
	private static VinylPlayer Jukebox(GameObject level, params Vinyl[] allVinyls)
	{
		GameObject go = Trigger("VinylPlayer", level);
		Prefabs.Sound("SongSwitchSound", SoundType.FX, go);
		GameObject box = Make("TrackDisplay", go);
		TrackDisplay display = box.AddComponent<TrackDisplay>();
		display.trackNameText = Prefabs.Text("Track", "", box);
		display.artistNameText = Prefabs.Text("Artist", "", box);
		display.vinylCover = Make("Cover", box).AddComponent<SpriteRenderer>();
		display.vinylCenter = Make("Center", box).AddComponent<SpriteRenderer>();
		VinylPlayer player = go.AddComponent<VinylPlayer>();
		player.currentTrackNameBox = display;
		player.currentSong = Song("Theme", go);
		// The jukebox knows only the records passed in; the shop passes none.
		player.allVinyls = allVinyls.ToList();
		player.nextTrack = Prefabs.ActionDisplay("NextTrack", go);
		player.previousTrack = Prefabs.ActionDisplay("PreviousTrack", go);
		return player;
	}

	/// <summary>At the jukebox, the button steps to the track of that name, which plays alone and is shown.</summary>
	private static void Step(VinylPlayer jukebox, string button, string track)
	{
		Tap(button);
		Assert.Equal(track, jukebox.currentTrackNameBox.trackNameText.text);
		// Exactly one VinylSong in the scene may be playing, and it is the one stepped to.
		Assert.Equal(new[] { track }, SceneUtils.FindObjects<VinylSong>().Where(s => s.audio.isPlaying).Select(s => s.trackName));
	}

	[Fact]
	public void AShotRevealsAHiddenRecordPickedUpAndSavedWithTheMusicPausedThenTheJukeboxStepsThroughIt()
	{
		VinylManager spots = null;
		System.Action<GameObject> build = level =>
		{
			spots = Make("Vinyls", level).AddComponent<VinylManager>();
			spots.vinyls = new List<Vinyl> { VinylPrefab("7", "Track7", Make("PickupSpot", level)) };
			VinylSaveComponent spot = Make("Spot", spots.gameObject).AddComponent<VinylSaveComponent>();
			spot.objectName = "Vinyl1";
			// The spot's record starts hidden, saved as Vinyl1.
			spot.isHidden = true;
		};
		// town false builds the plain level manager.
		Player p = Level(build, town: false);
		SoundObject music = SceneUtils.FindObject<LuckyGameManager>().backgroundMusics[0];
		Vinyl vinyl = spots.GetComponentInChildren<Vinyl>();
		SpriteRenderer record = vinyl.transform.Find("Sprite").GetComponent<SpriteRenderer>();
		Assert.False(record.enabled);
		Enter(vinyl, p);
		// Touching the hidden record leaves its trigger on; the player's bullet, sent into it,
		// then shows its sprite.
		Assert.True(vinyl.collider.enabled);
		Tap("Shoot");
		vinyl.SendMessage("OnTriggerEnter", SceneUtils.FindObject<PlayerBullet>().collider);
		Assert.True(record.enabled);

		Enter(vinyl, p);
		Assert.True(Sounding(vinyl, "Preview"));
		// Picking it up plays its preview, pauses the level music and saves "7" as collected.
		Assert.False(music.audio.isPlaying);
		Assert.Equal("7", SaveUtils.LoadAllCollectedVinyls());
		Engine.Run(2.1f);
		// 2.1 s later the record is destroyed, so Unity's object check reads false, and the music
		// plays again.
		Assert.False(vinyl);
		Assert.True(music.audio.isPlaying);

		Restart();
		VinylPlayer jukebox = null;
		p = Level(level => { build(level); jukebox = Jukebox(level, spots.vinyls[0]); });
		// After a reload the collected record does not spawn again at its spot.
		Assert.Null(spots.GetComponentInChildren<Vinyl>());
		Enter(jukebox, p);
		Assert.Equal("Next track", jukebox.nextTrack.actionText.text);
		// Shoot goes forward to Track7 and then wraps to Theme; Reload goes back to Track7.
		Step(jukebox, "Shoot", "Track7");
		Step(jukebox, "Shoot", "Theme");
		Step(jukebox, "Reload", "Track7");
	}

	/// <summary>The slot machine, also the gambler's place, with three wheels; gold is the one winable picture.</summary>
	private static SlotMachine SlotMachine(GameObject level)
	{
		GameObject go = Trigger("SlotMachine", level);
		Prefabs.Text("Output", "come play!", go);
		Prefabs.Sound("WinSound", SoundType.FX, Make("Sounds", go));
		for (int i = 0; i < 3; i++)
		{
			GameObject wheel = Make("Wheel" + i, go);
			Prefabs.Sound("StopSlot", SoundType.FX, Make("Sounds", wheel));
			foreach (string row in new[] { "WinningSprite", "TopSprite", "BottomSprite" }) Make(row, wheel);
			wheel.AddComponent<SlotMachineWheel>();
		}
		go.AddComponent<Gambler>();
		GameObject coin = Make("Coin");
		Prefabs.Body(coin, true);
		Prefabs.Box(coin, true);
		Loot gold = Engine.Prefab(coin.AddComponent<MoneyDrop>());
		SlotMachine machine = go.AddComponent<SlotMachine>();
		machine.slotSprites = new List<SlotItem>();
		foreach (SlotItem.SlotItemType type in System.Enum.GetValues(typeof(SlotItem.SlotItemType)))
		{
			SlotItem item = Make(type.ToString()).AddComponent<SlotItem>();
			item.slotItemType = type;
			// Only GOLD is winnable, and its loot is the MoneyDrop coin prefab; the other pictures
			// carry no loot.
			item.isWinable = type == SlotItem.SlotItemType.GOLD;
			item.loot = item.isWinable ? gold : null;
			machine.slotSprites.Add(Engine.Prefab(item));
		}
		return machine;
	}

	/// <summary>Shoot at the gambler: the player's bullet flies into the slot machine.</summary>
	private static void ShootInto(SlotMachine machine)
	{
		Tap("Shoot");
		machine.SendMessage("OnTriggerEnter", SceneUtils.FindObject<PlayerBullet>().collider);
		// 0.4 s lets the hit wheel stop before the next shot.
		Engine.Run(0.4f);
	}

	private static SlotItem.SlotItemType[] Shown(SlotMachine machine)
	{
		// The pictures in the winning row, one for each wheel that has stopped.
		return machine.GetComponentsInChildren<SlotItem>().Where(i => i.transform.parent.name == "WinningSprite").Select(i => i.slotItemType).ToArray();
	}

	[Fact]
	public void EachBulletStopsTheNextWheelForOneStakeThreeGoldsPayOutOtherwiseTheLoserTextThenItResets()
	{
		SlotMachine machine = null;
		Player p = Level(level => machine = SlotMachine(level), cash: 25);
		TextMesh output = machine.transform.Find("Output").GetComponent<TextMesh>();
		Enter(machine, p);
		Assert.Equal("Gamble", Prompt().text);
		ShootInto(machine);
		// The first bullet takes the stake, 25 - 10 = 15, and stops one wheel; the other two stops
		// take nothing.
		Assert.Equal(15, p.GetCash());
		Assert.Single(Shown(machine));
		ShootInto(machine);
		ShootInto(machine);
		Assert.Equal(15, p.GetCash());
		// With luck 10 all three wheels show gold, the win text shows and 20 money drops are
		// spawned.
		Assert.Equal(Enumerable.Repeat(SlotItem.SlotItemType.GOLD, 3), Shown(machine));
		Assert.Equal("*** YOU WONNN!! ***", output.text);
		Assert.Equal(20, SceneUtils.FindObjects<MoneyDrop>().Count);

		Engine.Run(1f);
		// A second later the text and the wheels reset.
		Assert.Equal("come play!", output.text);
		Assert.Empty(Shown(machine));
		SetLuck(p, 0);
		ShootInto(machine);
		// At luck 0 the stake is taken again, 15 - 10 = 5. The wheels do not all match, the loser
		// text shows and no drop is added.
		Assert.Equal(5, p.GetCash());
		ShootInto(machine);
		ShootInto(machine);
		Assert.NotEqual(1, Shown(machine).Distinct().Count());
		Assert.Equal("*** AHH! LOSER! ***", output.text);
		Assert.Equal(20, SceneUtils.FindObjects<MoneyDrop>().Count);
	}

	/// <summary>
	/// The Russian at his roulette table: his body and animations, sounds, blood and the drum display (hidden
	/// until a game starts); he and the player take turns, and the player gets the gun-to-head pose he lacks.
	/// </summary>
	private static RouletteComponent Russian(Player p)
	{
		GameObject level = Make("RouletteTable");
		// The player gets the Standing-GunToHead animation that its own body lacks.
		Prefabs.Animation("Standing-GunToHead", p.transform.Find("BodyContainer/Animations").gameObject, false);
		GameObject go = Trigger("Russian", level);
		Prefabs.Body(go);
		Body(go, "Standing-Idle", "Standing-Reloading", "Standing-GunToHead", "DeathAnimation");
		GameObject sounds = Make("Sounds", go);
		foreach (string sound in new[] { "ChamberSpinSound", "ShootSound", "BlankBulletSound" }) Prefabs.Sound(sound, SoundType.FX, sounds);
		Make("Blood", go).AddComponent<BloodSpawner>().bloodDrop = Prefabs.Thing("BloodDrop").rigidbody;
		foreach (System.Type type in new[] { typeof(BodyControl), typeof(CharacterControl), typeof(AITurnComponent), typeof(RouletteRussian) }) go.AddComponent(type);
		RouletteComponent roulette = go.AddComponent<RouletteComponent>();
		// The player's CharacterControl is listed first and the Russian's second.
		roulette.characterControls = new[] { p.GetComponent<CharacterControl>(), go.GetComponent<CharacterControl>() };
		GameObject drum = Make("FakeDrum", level);
		Prefabs.Text("Reload", "", drum);
		Make("UI-revolver", drum);
		roulette.fakeBulletDisplay = drum.AddComponent<BulletDisplay>();
		roulette.fakeBulletDisplay.bullets = new List<UIBullet>();
		// Six bullet slots start inactive, and Loaded counts the active ones.
		for (int i = 0; i < 6; i++)
		{
			GameObject bullet = Make("Bullet" + i, drum);
			bullet.AddComponent<SpriteRenderer>();
			bullet.AddComponent<Fading2D>();
			roulette.fakeBulletDisplay.bullets.Add(bullet.AddComponent<UIBullet>());
			bullet.SetActive(false);
		}
		// The drum display stays hidden until a game starts.
		drum.SetActive(false);
		level.SetActive(true);
		Engine.Step();
		return roulette;
	}

	private static int Loaded(RouletteComponent roulette) { return roulette.fakeBulletDisplay.bullets.Count(b => b.gameObject.activeSelf); }

	private static void SetLuck(Player p, int luck) { p.GetComponentInChildren<PlayerLuckComponent>().SetLuck(luck); }

	[Fact]
	public void TheCylinderSpinsLuckDecidesEachPullABlankPassesTheTurnAndAddsABulletTillTheRussianDies()
	{
		Player p = Level();
		RouletteComponent roulette = Russian(p);
		CharacterControl russian = roulette.GetComponent<CharacterControl>();
		Enter(roulette, p);
		Assert.Equal("Play", Prompt().text);
		Tap("Shoot");
		Assert.False(Control(p));
		Assert.True(Playing(p, "Standing-Reloading"));
		Engine.Run(1f);
		// A second after Play one bullet is loaded and the chamber spin sounds; two seconds later
		// the player is asked to shoot.
		Assert.Equal(1, Loaded(roulette));
		Assert.True(Sounding(roulette, "Sounds/ChamberSpinSound"));
		Engine.Run(2f);
		Assert.Equal("Shoot!", Prompt().text);
		Tap("Shoot");
		// At luck 10 the player's pull is a blank.
		Assert.True(Sounding(roulette, "Sounds/BlankBulletSound"));

		SetLuck(p, 0);
		Engine.Run(1.6f);
		// With the luck at 0 the Russian holds the gun to his head and pulls a blank, and then a
		// second bullet is loaded.
		Assert.True(Playing(russian, "Standing-GunToHead"));
		Engine.Run(2f);
		Assert.True(Sounding(roulette, "Sounds/BlankBulletSound"));
		Engine.Run(2f);
		Assert.Equal(2, Loaded(roulette));
		SetLuck(p, 10);
		Engine.Run(3f);
		Assert.Equal("Shoot!", Prompt().text);
		Tap("Shoot");
		Engine.Run(4f);
		// Back at luck 10, after the player's next pull the Russian dies, his trigger and the drum
		// go off, and control returns.
		Assert.True(Playing(russian, "DeathAnimation"));
		Assert.False(roulette.collider.enabled);
		Assert.False(roulette.fakeBulletDisplay.gameObject.activeSelf);
		Assert.True(Control(p));
	}

	[Fact]
	public void AnUnluckyPullOnThePlayersTurnKillsThePlayer()
	{
		Player p = Level(luck: 0);
		RouletteComponent roulette = Russian(p);
		Enter(roulette, p);
		Tap("Shoot");
		Engine.Run(3f);
		Tap("Shoot");
		// At luck 0 the player's first pull fires. The shot sounds, his body hides, control stays
		// off, and 4 s later one scene load is requested.
		Assert.True(Sounding(roulette, "Sounds/ShootSound"));
		Assert.False(p.transform.Find("BodyContainer").gameObject.activeSelf);
		Assert.False(Control(p));
		Engine.Run(4f);
		Assert.Single(loadedScenes);
	}

	/// <summary>A spot at height 3 where the ducks fly (T: sit, swim), or with T Transform a plain place.</summary>
	private static Transform Spot<T>(string name, GameObject level, float x) where T : Component
	{
		GameObject go = Make(name, level);
		go.transform.position = new Vector3(x, 3, 0);
		// Transform as T gives a plain spot; any other T adds a VillageFlyPosition and that
		// component.
		if (typeof(T) != typeof(Transform)) go.AddComponent<VillageFlyPosition>().gameObject.AddComponent<T>();
		return go.transform;
	}

	/// <summary>A village duck with its body, animations, quack and swimming patrol, moving 0.1 a physics step.</summary>
	private static T Duck<T>(string name, GameObject level) where T : VillageDuckCompanion
	{
		GameObject go = Make(name, level);
		Prefabs.Body(go);
		Prefabs.Box(go, true);
		Body(go, "Flying", "Floating", "Idle");
		Prefabs.Sound("QuackSound", SoundType.FX, Make("Sounds", go));
		go.AddComponent<BodyControl>().moveSpeed = 0.1f;
		go.AddComponent<PatrolComponent>();
		return go.AddComponent<T>();
	}

	[Fact]
	public void VillageDucksFlySitAndSwimBetweenTheirSpotsTheFollowerTooAndOneCarriesTheLuckCharmOnce()
	{
		VillageDuckCompanion duck = null;
		FollowingVillageDuckCompanion follower = null;
		DalvedexCarryLuckCharmSaveComponent carry = null;
		Transform bench = null, pond = null;
		System.Action<GameObject> build = level =>
		{
			bench = Spot<DuckSitPosition>("Bench", level, 4f);
			pond = Spot<DuckSwimPosition>("Pond", level, -4f);
			DuckSwimPosition water = pond.GetComponent<DuckSwimPosition>();
			water.leftBorder = Spot<Transform>("Left", level, -5f);
			water.rightBorder = Spot<Transform>("Right", level, -3f);
			duck = Duck<VillageDuckCompanion>("Dalvedex", level);
			carry = duck.gameObject.AddComponent<DalvedexCarryLuckCharmSaveComponent>();
			carry.objectName = "Dalvedex";
			carry.churchDeliveryPosition = Spot<Transform>("Church", level, -8f);
			carry.churchBellSound = Prefabs.Sound("Bell", SoundType.FX, level);
			carry.charmToCarry = Make("Charm", duck.gameObject);
			carry.charmToCarry.SetActive(false);
			follower = Duck<FollowingVillageDuckCompanion>("Duckling", level);
			follower.duckCompanionToFollow = duck;
		};
		Level(build);
		// On the first load the charm shows and the church is the lead duck's target. 0.5 s later
		// the charm is destroyed, the bell rings and the duck's speed is unchanged.
		Assert.True(carry.charmToCarry.activeSelf);
		Assert.Same(carry.churchDeliveryPosition, duck.GetTarget());
		Engine.Run(0.5f);
		Assert.False(carry.charmToCarry);
		Assert.True(carry.churchBellSound.audio.isPlaying);
		Assert.Equal(0.1f, duck.GetComponent<BodyControl>().moveSpeed);

		bool sat = false, swam = false, followed = false, flewOff = false;
		// Over 60 * 30 = 1800 steps the church must never be the target again. The duck must sit
		// idle on the bench, float within 1.5 of the pond and fly after both. The follower must
		// sit on the bench or float at least once.
		for (int i = 0; i < 60 * 30; i++)
		{
			Engine.Step();
			Assert.NotSame(carry.churchDeliveryPosition, duck.GetTarget());
			sat |= duck.transform.parent == bench && Playing(duck, "Idle");
			swam |= Playing(duck, "Floating") && Vector3.Distance(duck.transform.position, pond.position) < 1.5f;
			flewOff |= sat && swam && Playing(duck, "Flying");
			followed |= follower.transform.parent == bench || Playing(follower, "Floating");
		}
		Assert.True(sat && swam && flewOff && followed);

		Restart();
		Level(build);
		// After a reload the delivery stays done: the charm is off and the church is not the
		// target.
		Assert.False(carry.charmToCarry.activeSelf);
		Assert.NotSame(carry.churchDeliveryPosition, duck.GetTarget());
	}
}
