using UnityEngine;

/// <summary>
/// Menu scene manager: starts its music and answers the title menus, opening the save slots, the
/// overwrite question and the settings, and going back.
/// </summary>
public class LuckyGameMenuGameManager : GameManager
{
	public SoundObject backgroundMusic;
	public LuckyGameMenu titleMenu;
	public SaveSlotMenu saveSlotMenu;
	public LuckyGameOverrideMenu overrideMenu;
	public SettingsMenu settingsMenu;
	
	public override void OnStart()
	{
		// A level chosen on the level select poster ends here, so the next game's saves keep their
		// own scenes.
		GameSettings.IS_USING_LEVELSELECT = false;
		SoundUtils.SetSoundVolumeToSavedValue(SoundType.BG);
		SoundUtils.SetSoundVolumeToSavedValue(SoundType.FX);
		// The menu music passes true, where the level managers pass false.
		backgroundMusic.Play(true);
		titleMenu.AddEventListener(gameObject);
		saveSlotMenu.AddEventListener(gameObject);
		overrideMenu.AddEventListener(gameObject);
		settingsMenu.AddEventListener(gameObject);
	}

	private void OnNewGameMenu()
	{
		saveSlotMenu.loadGame = false;
		ShowMenu(saveSlotMenu);
	}

	private void OnLoadGameMenu()
	{
		saveSlotMenu.loadGame = true;
		ShowMenu(saveSlotMenu);
	}

	private void OnSettingsMenu()
	{
		ShowMenu(settingsMenu);
	}

	private void OnSaveSlotInUse()
	{
		ShowMenu(overrideMenu);
	}

	private void OnOverrideMenuClosed()
	{
		overrideMenu.active = false;
		saveSlotMenu.isActive = true;
	}

	private void OnSaveSlotMenuClosed()
	{
		saveSlotMenu.active = false;
		titleMenu.isActive = true;
	}

	private void OnSettingsMenuClosed()
	{
		settingsMenu.active = false;
		titleMenu.isActive = true;
	}

	private void ShowMenu(Menu menu)
	{
		menu.active = true;
		menu.isActive = true;
	}
}
