/*
 * Title menu. It quits the game or sends a message to open the new-game, load or settings menu,
 * then stops taking input.
 */
using UnityEngine;

public class LuckyGameMenu : Menu
{
	public MenuGun menuGun;

	public override void Start ()
	{
		base.Start ();
		
		Screen.showCursor=false;
		// If any of save slots 1 to 3 can be loaded, the selection starts on the second button
		// (index 1).
		if(SaveUtils.CanLoadFromSlot(1) || SaveUtils.CanLoadFromSlot(2) || SaveUtils.CanLoadFromSlot(3) ){
			currentMenuButton.OnUnSelected();
			currentMenuButton= menuButtons[1];
			currentMenuButton.OnSelected();
			currentIndex=1;
		}
	}
	
	public override void OnMenuButtonPressed(MenuButtonType menuButtonType)
	{
		if(!isActive){return;}

		switch(menuButtonType){
			case MenuButtonType.EXIT:
				Application.Quit();
			break;
			case MenuButtonType.STARTGAME:
				DispatchMessage("OnNewGameMenu");
			break;
			case MenuButtonType.LOADGAME:
				DispatchMessage("OnLoadGameMenu");
			break;
			case MenuButtonType.SETTINGS:
				DispatchMessage("OnSettingsMenu");
			break;
		}
		isActive=false;
	}
}
