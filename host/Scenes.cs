using System;
using System.Collections.Generic;
using UnityEngine;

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

	/// <summary>A new inactive object, under parent when one is given.</summary>
	public static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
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
		source.clip = new AudioClip { length = 1f };
		SoundObject sound = go.AddComponent<SoundObject>();
		sound.soundType = type;
		return sound;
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
		GameObject root = Make(name);
		T menu = root.AddComponent<T>();
		menu.menuButtons = new List<MenuButton>();
		foreach (var (label, type) in buttons)
		{
			GameObject button = Make(label, root);
			MenuButton menuButton = button.AddComponent<MenuButton>();
			menuButton.menuButtonType = type;
			Text("Label", label, button);
			menu.menuButtons.Add(menuButton);
		}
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
}
