using UnityEngine;

/// <summary>
/// The screen after the last life is lost: it tells how far the player had got and opens its menu
/// (restart or exit).
/// </summary>
public class GameOverScreen : MonoBehaviour
{
	/// <summary>
	/// Held inactive in the scene until Show.
	/// </summary>
	public Menu gameOverMenu;
	public CheckPointDisplay checkPointDisplay;

	/// <summary>
	/// The player calls this on each death before the death is saved, as the last death saves
	/// checkpoint 1 over the checkpoint reached.
	/// </summary>
	public void SetCheckPointReached()
	{
		checkPointDisplay.SetCheckPoint(SaveUtils.LoadData().checkPointNumber);
	}

	public void Show()
	{
		gameOverMenu.active = true;
	}
}
