/*
 * Pause menu. Exit loads the menu scene, start resumes the game, and restart reloads the level.
 */
using UnityEngine;

public class LuckGamePauseMenu : Menu
{
	public MenuGun menuGun;
	
	
	public override void OnMenuButtonPressed(MenuButtonType menuButtonType)
	{
		if(!isActive){return;}
		
		switch(menuButtonType){
			case MenuButtonType.EXIT:
				// Time.timeScale carries across scene loads, as for RESTART below.
				Time.timeScale=1;
				Loader.LoadScene(Scene.MenuScene);
			break;
			case MenuButtonType.STARTGAME:
				SceneUtils.FindObject<LuckyGameManager>().OnGameResume();
			break;
			case MenuButtonType.RESTART:
				// Time.timeScale carries across scene loads in Unity, so it is set back to 1
				// first.
				Time.timeScale=1;
				Loader.ReloadLevel();
				break;
		}
		// After any press, the menu ignores input until isActive is set again.
		isActive=false;
	}
	
	public override void OnPauseGame()
	{
	}
	
	public override void OnResumeGame()
	{
	}
}
