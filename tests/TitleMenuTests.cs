/*
 * Drives the title screen with taps and reads the highlighted entry by its yellow label. The
 * checks cover menu moves and quitting, the start on Continue, and new game on empty and used
 * slots. They also cover continuing, volume settings and the controls screen, with requested
 * scenes read from loadedScenes. SaveInSlot writes a save plus one gold bar under a given slot,
 * then makes slot 1 the chosen slot again.
 */
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class TitleMenuTests : SceneTest
{
	private static void SaveInSlot(int slot, Scene scene, int cash)
	{
		GameSettings.CHOSEN_SAVE_SLOT = slot;
		SaveUtils.SaveGame(new SaveDataCollection { sceneName = scene, checkPointNumber = 2, cash = cash, livesLeft = 3 });
		SaveUtils.SaveDataForSavedObjects(1, "GoldBar1", "True");
		GameSettings.CHOSEN_SAVE_SLOT = 1;
	}

	private static string Selected(Menu menu)
	{
		foreach (MenuButton button in menu.menuButtons)
		{
			TextMesh label = button.GetComponentInChildren<TextMesh>();
			if (label.color == Color.yellow) return label.text;
		}
		// Returns null when no label is yellow.
		return null;
	}

	private void OpenTitle()
	{
		Scenes.Menu();
		// One step lets the freshly built menu wake and mark its first entry.
		Engine.Step();
	}

	[Fact]
	public void TitleMenuMovesTheSelectionAndExitQuits()
	{
		OpenTitle();
		LuckyGameMenu title = Find<LuckyGameMenu>("TitleMenu");
		Assert.Equal("New game", Selected(title));
		Tap("Vertical=-1");
		Tap("Vertical=-1");
		Assert.Equal("Settings", Selected(title));
		Tap("Vertical=1");
		Tap("Vertical=1");
		Tap("Vertical=1");
		Assert.Equal("Exit", Selected(title));
		Tap("menu_select");
		// Choosing Exit records a quit request on the engine.
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void TitleMenuStartsOnContinueWhenASlotHoldsASave()
	{
		SaveInSlot(3, Scene.Mine, 10);
		OpenTitle();
		Assert.Equal("Continue", Selected(Find<LuckyGameMenu>("TitleMenu")));
	}

	[Fact]
	public void NewGameOnAnEmptySlotStartsTheGame()
	{
		OpenTitle();
		// Select New game, move one down to slot 2, which holds no save, and select it. The
		// controls scene is requested at once.
		Tap("menu_select");
		Tap("Vertical=-1");
		Tap("menu_select");
		Assert.Equal(2, GameSettings.CHOSEN_SAVE_SLOT);
		Assert.Equal(new[] { "ControlsScene" }, loadedScenes);
	}

	[Fact]
	public void NewGameOnAUsedSlotAsksAndYesDeletesOnlyThatSlotThenLoadsAfterTheDelay()
	{
		SaveInSlot(1, Scene.Mine, 10);
		SaveInSlot(2, Scene.Desert, 20);
		OpenTitle();
		GameObject overrideMenu = Find<LuckyGameMenuGameManager>("GameManager").overrideMenu.gameObject;
		Tap("Vertical=1");
		// These two selects open the slot list and pick the used slot 1, which opens the override
		// prompt.
		Tap("menu_select");
		Tap("menu_select");
		Assert.True(overrideMenu.activeSelf);
		Tap("Vertical=-1");
		Tap("menu_select");
		// The answer one step down closes the prompt and returns to the slot list.
		Assert.True(Find<SaveSlotMenu>("SaveSlotMenu").isActive);
		Assert.False(overrideMenu.activeSelf);

		Tap("menu_select");
		Tap("Vertical=1");
		Tap("menu_select");
		// Answering the prompt this time deletes slot 1 only. The gun shot plays, slot 1 has no
		// save and no gold bars, and slot 2 keeps its save and its bar.
		Assert.True(Find<MenuGun>("MenuGun").shotSound.audio.isPlaying);
		Assert.False(SaveUtils.CanLoadFromSlot(1));
		Assert.Equal(0, SaveUtils.LoadGoldBarsCollectedFromSlot(1));
		Assert.True(SaveUtils.CanLoadFromSlot(2));
		Assert.Equal(1, SaveUtils.LoadGoldBarsCollectedFromSlot(2));
		Tap("menu_select");
		// The load is delayed: nothing is requested at the press, and the controls scene is
		// requested after one second.
		Assert.Empty(loadedScenes);
		Engine.Run(1f);
		Assert.Equal(new[] { "ControlsScene" }, loadedScenes);
	}

	[Fact]
	public void ContinueLoadsTheSlotsSavedSceneAndAnEmptySlotCannotBeChosen()
	{
		SaveInSlot(2, Scene.Desert, 20);
		OpenTitle();
		Tap("menu_select");
		// A slot's label shows its scene, cash, gold bars and vinyls.
		Assert.Equal("Slot 2: Desert, $20, gold bars 1, vinyls 0", GameObject.Find("SaveSlotMenu").transform.Find("Slot 2/Label").GetComponent<TextMesh>().text);
		Tap("menu_select");
		// The slot first selected is empty, so selecting it requests no scene.
		Assert.Empty(loadedScenes);
		Tap("Vertical=-1");
		Tap("menu_select");
		Assert.Equal(2, GameSettings.CHOSEN_SAVE_SLOT);
		Assert.Equal(new[] { "Desert" }, loadedScenes);
	}

	[Fact]
	public void SettingsSaveTheVolumesAndTheyAreApplied()
	{
		OpenTitle();
		Tap("Vertical=-1");
		Tap("Vertical=-1");
		Tap("menu_select");
		Tap("Vertical=-1");
		// Selecting the music entry sets the background volume to 0.75. It is stored, applied to
		// the music but not the shot sound, shown as 75%, and still read after a reload.
		Tap("menu_select");
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("BGVolume"));
		Assert.Equal(0.75f, Find<LuckyGameMenuGameManager>("GameManager").backgroundMusic.audio.volume);
		Assert.Equal(1f, Find<MenuGun>("MenuGun").shotSound.audio.volume);
		Assert.Equal("Music 75%", GameObject.Find("SettingsMenu").transform.Find("Music/Label").GetComponent<TextMesh>().text);
		PlayerPrefs.Reload();
		Assert.Equal(0.75f, SoundUtils.GetSavedVolume(SoundType.BG));
	}

	[Fact]
	public void ControlsScreenLoadsItsSceneOnce()
	{
		Scenes.Controls();
		Tap("menu_select");
		Tap("menu_select");
		// Two presses on the controls screen request Intro only once.
		Assert.Equal(new[] { "Intro" }, loadedScenes);
	}
}
