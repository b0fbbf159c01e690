/*
 * Asks whether to overwrite the current slot. On yes it fires the menu gun, deletes the slot's
 * save data and loads the next scene after startGameDelay seconds. On no it dispatches
 * OnOverrideMenuClosed.
 */
using UnityEngine;

public class LuckyGameOverrideMenu : Menu
{
	public MenuGun menuGun;
	public float startGameDelay = 1;
	// Use this for initialization
	void Awake ()
	{
	}
	
	public override void OnMenuButtonPressed(MenuButtonType menuButtonType)
	{
		if(!isActive){return;}
		
		switch(menuButtonType){
			case MenuButtonType.YES:
				OnStartNewGame();
			break;
			case MenuButtonType.NO:
				DispatchMessage("OnOverrideMenuClosed");
			break;
		}
		// Like the other menus it takes no more input until it is shown again.
		isActive=false;
	}
	
	protected override void OnStartNewGame (){
		menuGun.OnShoot();
		PlayerPrefs.DeleteKey(GameSettings.GetFullSaveName());
		SaveUtils.DeleteAllSaveDataForCurrentSlot();
		PlayerPrefs.DeleteKey(GameSettings.GetFullSaveNameAndVinyls());
		// The save data is deleted at once, and only the scene load waits for startGameDelay.
		Invoke("OnDelayedStartGame",startGameDelay);
	}
	
	private void OnDelayedStartGame(){
		Loader.LoadScene (sceneAfterStartPressed);
	}
}
