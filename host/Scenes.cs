using System;
using System.Collections.Generic;
using UnityEngine;
using static Prefabs;

/// <summary>
/// The scenes the host makes, object by object, the way the game's scenes hold them. Each object tree is
/// built inactive and activated whole, so Awake sees the fields set, as when Unity loads a scene.
/// </summary>
public static class Scenes
{

	private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
	{
		{ "IntroScreen", Intro },
		{ "MenuScene", Menu },
		{ "ControlsScene", Controls },
	};

	/// <summary>Makes the scene of that name; false when the host does not make it.</summary>
	public static bool Build(string name)
	{
		if (!builders.TryGetValue(name, out Action build)) return false;
		build();
		return true;
	}

	/// <summary>The intro: the IntroScreen, loading the title scene after a few seconds.</summary>
	public static void Intro()
	{
		GameObject root = Make("IntroScreen");
		IntroScreen intro = root.AddComponent<IntroScreen>();
		intro.sceneToLoad = Scene.MenuScene;
		intro.timeout = 3f;
		root.SetActive(true);
	}

	private static T MakeMenu<T>(string name, params (string label, MenuButtonType type)[] buttons) where T : Menu
	{
		T menu = Prefabs.Menu<T, MenuButton>(name, null, Array.ConvertAll(buttons, b => b.label));
		for (int i = 0; i < buttons.Length; i++) menu.menuButtons[i].menuButtonType = buttons[i].type;
		return menu;
	}

	/// <summary>The title scene: the title menu, the save slots, the overwrite question, the settings and the menu gun.</summary>
	public static void Menu()
	{
		GameObject gun = Make("MenuGun");
		MenuGun menuGun = gun.AddComponent<MenuGun>();
		menuGun.shotSound = Sound("ShotSound", SoundType.FX, gun);

		LuckyGameMenu title = MakeMenu<LuckyGameMenu>("TitleMenu", ("New game", MenuButtonType.STARTGAME),
			("Continue", MenuButtonType.LOADGAME), ("Settings", MenuButtonType.SETTINGS), ("Exit", MenuButtonType.EXIT));
		title.menuGun = menuGun;
		SaveSlotMenu slots = MakeMenu<SaveSlotMenu>("SaveSlotMenu", ("Slot 1", MenuButtonType.STARTGAME),
			("Slot 2", MenuButtonType.STARTGAME), ("Slot 3", MenuButtonType.STARTGAME), ("Back", MenuButtonType.EXIT));
		slots.sceneAfterStartPressed = Scene.ControlsScene;
		LuckyGameOverrideMenu overwrite = MakeMenu<LuckyGameOverrideMenu>("OverrideMenu", ("Yes", MenuButtonType.YES), ("No", MenuButtonType.NO));
		Text("Question", "Overwrite this save?", overwrite.gameObject);
		overwrite.menuGun = menuGun;
		overwrite.sceneAfterStartPressed = Scene.ControlsScene;
		SettingsMenu settings = MakeMenu<SettingsMenu>("SettingsMenu", ("Effects", MenuButtonType.SETTINGS),
			("Music", MenuButtonType.SETTINGS), ("Back", MenuButtonType.EXIT));

		GameObject managerObject = Make("GameManager");
		LuckyGameMenuGameManager manager = managerObject.AddComponent<LuckyGameMenuGameManager>();
		manager.backgroundMusic = Sound("Music", SoundType.BG, managerObject, true);
		manager.titleMenu = title;
		manager.saveSlotMenu = slots;
		manager.overrideMenu = overwrite;
		manager.settingsMenu = settings;

		foreach (GameObject root in new[] { gun, title.gameObject, managerObject }) root.SetActive(true);
	}

	/// <summary>The controls screen before a new game's first level.</summary>
	public static void Controls()
	{
		GameObject root = Make("ControlsScene");
		root.AddComponent<ControlsScene>().sceneToLoad = Scene.Intro;
		Text("Controls", "Controls: press select to go on", root);
		root.SetActive(true);
	}

	/// <summary>A playing card as the card prefab holds it: rank text, face sprites and suit sprites.</summary>
	private static PokerCard CardPrefab()
	{
		GameObject card = Make("PokerCard");
		Text("Rank", "", card);
		GameObject faces = Make("CardFrontSides", card);
		Make("Card", faces).AddComponent<SpriteRenderer>().enabled = false;
		foreach (string rank in Enum.GetNames(typeof(PokerCardRanks))) Make("Card-" + rank, faces).AddComponent<SpriteRenderer>().enabled = false;
		GameObject suits = Make("Suits", faces);
		foreach (string suit in Enum.GetNames(typeof(Suits))) Make(suit, suits).AddComponent<SpriteRenderer>().enabled = false;
		return Engine.Prefab(card.AddComponent<PokerCard>());
	}

	/// <summary>A chip with a sprite for each worth, as the chip prefab holds them.</summary>
	private static PokerChip ChipPrefab()
	{
		GameObject chip = Make("PokerChip");
		foreach (string type in Enum.GetNames(typeof(PokerChipType))) Make(type, chip).AddComponent<SpriteRenderer>().enabled = false;
		return Engine.Prefab(chip.AddComponent<PokerChip>());
	}

	/// <summary>A poker player as the player prefab holds it: name, bet, money and winner texts, card places, chips.</summary>
	public static PokerPlayer PokerPlayer(string name, GameObject parent, PokerChip chipPrefab, bool isAI)
	{
		GameObject go = Make(name, parent);
		Text("PlayerName", name, go);
		Text("PlayerBetAmount", "$0", go);
		Text("TotalMoneyAmount", "", go);
		Text("Winner", "Winner!", go);
		Make("FirstCardPosition", go);
		Make("SecondCardPosition", go);
		Make("Chips", go).AddComponent<PokerChipsContainer>().pokerChipPrefab = chipPrefab ?? ChipPrefab();
		go.AddComponent<PokerPlayerRoundInfo>();
		if (isAI) go.AddComponent<PokerAIActionDecider>();
		PokerPlayer player = go.AddComponent<PokerPlayer>();
		player.isAI = isAI;
		return player;
	}

	/// <summary>
	/// The poker table: the human player ("You", choosing through the poker menu) and AI players, the deck, the
	/// pot and the manager, "Play again" and "Quit" prompts.
	/// </summary>
	public static PokerManager PokerTable(params string[] aiPlayers)
	{
		GameObject table = Make("PokerTable");
		PokerChip chipPrefab = ChipPrefab();
		PokerManager manager = Make("PokerManager", table).AddComponent<PokerManager>();
		Text("Draw", "Draw", manager.gameObject);
		manager.cardsOnTablePosition = Make("CardsOnTable", table).transform;
		manager.anotherRoundButton = Prefabs.ActionDisplay("PlayAgain", table);
		manager.quitButton = Prefabs.ActionDisplay("Quit", table);
		PokerDeck deck = Make("Deck", manager.gameObject).AddComponent<PokerDeck>();
		deck.pokerCardPrefab = CardPrefab();
		PokerMoneyPot pot = Make("MoneyPot", table).AddComponent<PokerMoneyPot>();
		Text("MoneyAmountInPot", "$0", pot.gameObject);
		pot.pokerChipsParentPlaceHolder = Engine.Prefab(Make("ChipsParent").transform);
		Make("RoundManager", manager.gameObject).AddComponent<PokerRoundManager>().pokerMoneyPot = pot;

		PokerPlayer human = PokerPlayer("You", table, chipPrefab, false);
		PokerPlayerActionDecider decider = human.gameObject.AddComponent<PokerPlayerActionDecider>();
		decider.chooseActionButton = Prefabs.ActionDisplay("ChooseAction", table);
		decider.pokerMenu = Prefabs.Menu<PokerMenu, PokerMenuButton>("PokerMenu", table, "CheckCall");
		GameObject betRaise = Make("BetRaise", decider.pokerMenu.gameObject);
		decider.betRaiseButton = betRaise.AddComponent<BetRaiseMenuButton>();
		decider.betRaiseButton.pokerPlayer = human;
		Text("Label", "BetRaise", betRaise);
		Text("BetRaiseAmount", "", betRaise);
		GameObject fold = Make("Fold", decider.pokerMenu.gameObject);
		PokerMenuButton foldButton = fold.AddComponent<PokerMenuButton>();
		foldButton.pokerAction = PokerActions.FOLD;
		Text("Label", "Fold", fold);
		decider.checkCallButton = (PokerMenuButton)decider.pokerMenu.menuButtons[0];
		decider.pokerMenu.menuButtons.Add(decider.betRaiseButton);
		decider.pokerMenu.menuButtons.Add(foldButton);
		decider.pokerMenu.active = false;

		manager.pokerPlayersOrdered = new List<PokerPlayer> { human };
		foreach (string name in aiPlayers) manager.pokerPlayersOrdered.Add(PokerPlayer(name, table, chipPrefab, true));
		table.SetActive(true);
		return manager;
	}
}
