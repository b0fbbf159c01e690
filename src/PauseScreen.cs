using UnityEngine;

/// <summary>
/// The screen over the paused game, holding the pause menu (a LuckGamePauseMenu).
/// </summary>
public class PauseScreen : MonoBehaviour
{
	/// <summary>
	/// Held inactive in the scene until Show.
	/// </summary>
	public Menu pauseMenu;

	/// <summary>
	/// The menu takes input again, as it stops after each press.
	/// </summary>
	public void Show()
	{
		pauseMenu.active = true;
		pauseMenu.isActive = true;
	}

	public void Hide()
	{
		pauseMenu.active = false;
	}
}
