using UnityEngine;

/// <summary>
/// Loads the game's scenes. The scene list has no loading scene, so every load goes straight to its
/// scene.
/// </summary>
public static class Loader
{
	/// <summary>
	/// Whether loads go through a loading scene. None exists, so nothing here reads it; the player
	/// clears it before its reload after a death.
	/// </summary>
	public static bool IS_USING_LOADER = true;

	public static void LoadScene(Scene scene)
	{
		Application.LoadLevel(scene.ToString());
	}

	/// <summary>
	/// For doors and duels: no loading scene.
	/// </summary>
	public static void LoadSceneQuickly(Scene scene)
	{
		Application.LoadLevel(scene.ToString());
	}

	public static void ReloadLevel()
	{
		Application.LoadLevel(Application.loadedLevelName);
	}

	public static void ReloadLevelWithoutLoadingScene()
	{
		Application.LoadLevel(Application.loadedLevelName);
	}
}
