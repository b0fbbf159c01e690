using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes the host makes, object by object, the way the game's scenes hold them.
/// </summary>
public static class Scenes
{
	private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
	{
		{ "IntroScreen", Intro },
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
		IntroScreen intro = new GameObject("IntroScreen").AddComponent<IntroScreen>();
		intro.sceneToLoad = Scene.MenuScene;
		intro.timeout = 3f;
	}
}
