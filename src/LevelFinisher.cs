using UnityEngine;

/// <summary>
/// The end of a level, beside the cutscene step that finishes it: saves the start of nextScene and
/// loads it.
/// </summary>
public class LevelFinisher : DispatchBehaviour
{
	public Scene nextScene;
	public float loadDelay = 1;

	/// <summary>
	/// Dispatches "SaveGameForLevelFinisher" with nextScene; the LuckyGameManager listening saves
	/// checkpoint 0 of it.
	/// </summary>
	public void SaveData()
	{
		DispatchMessage("SaveGameForLevelFinisher", nextScene);
	}

	public void DoLoadSceneWithDelay()
	{
		Invoke("LoadScene", loadDelay);
	}

	private void LoadScene()
	{
		Loader.LoadScene(nextScene);
	}
}
