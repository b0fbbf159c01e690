using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

using Assert = Xunit.Assert;

/// <summary>
/// Base of the tests: a clean engine, PlayerPrefs in a file of their own, and what the game logs and asks to load.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly List<string> logs = new List<string>();
	protected readonly List<string> loadedScenes = new List<string>();

	protected SceneTest()
	{
		Engine.Reset(1);
		GameSettings.CHOSEN_SAVE_SLOT = 1;
		GameSettings.MAX_HEALTH = GameSettings.DEFAULT_HEALTH;
		GameSettings.MAX_LIVES = GameSettings.DEFAULT_LIVES;
		GameSettings.IS_USING_LEVELSELECT = false;
		PlayerPrefs.File = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		PlayerPrefs.Reload();
		Engine.Logged += (message, type) => logs.Add(message);
		Engine.LevelRequested += name => loadedScenes.Add(name);
	}

	/// <summary>Holds these buttons for one frame, then releases them for another.</summary>
	protected static void Tap(params string[] buttons)
	{
		Engine.Press(buttons);
		Engine.Step();
		Engine.Press();
		Engine.Step();
	}

	protected static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public void Dispose()
	{
		if (File.Exists(PlayerPrefs.File)) File.Delete(PlayerPrefs.File);
	}
}
