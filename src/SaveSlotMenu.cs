using UnityEngine;

/// <summary>
/// The title scene's choice of one of the three save slots, its first three buttons being the slots
/// and an EXIT button going back. Each slot shows what its save holds. For a new game (loadGame off)
/// an empty slot starts the game at sceneAfterStartPressed and a used one dispatches
/// "OnSaveSlotInUse" for the overwrite question; to continue (loadGame on) a slot with a save loads
/// the scene saved there, and an empty one cannot be chosen.
/// </summary>
public class SaveSlotMenu : Menu
{
	public bool loadGame;

	void OnEnable()
	{
		for (int slot = 1; slot <= 3; slot++)
		{
			menuButtons[slot - 1].GetComponentInChildren<TextMesh>().text = DescribeSlot(slot);
		}
	}

	private static string DescribeSlot(int slot)
	{
		if (!SaveUtils.CanLoadFromSlot(slot))
		{
			return "Slot " + slot + ": empty";
		}
		SaveDataCollection savedData = SaveUtils.ParseSavedDataFromSlot(slot);
		string[] vinyls = SaveUtils.LoadAllCollectedVinylsSplittedFomSlot(slot);
		return "Slot " + slot + ": " + savedData.sceneName + ", $" + savedData.cash + ", gold bars " +
			SaveUtils.LoadGoldBarsCollectedFromSlot(slot) + ", vinyls " + (vinyls == null ? 0 : vinyls.Length);
	}

	public override void OnMenuButtonPressed(MenuButtonType menuButtonType)
	{
		if (!isActive) { return; }

		int slot = currentIndex + 1;
		if (menuButtonType == MenuButtonType.EXIT)
		{
			isActive = false;
			DispatchMessage("OnSaveSlotMenuClosed");
		}
		else if (loadGame)
		{
			if (SaveUtils.CanLoadFromSlot(slot))
			{
				isActive = false;
				GameSettings.CHOSEN_SAVE_SLOT = slot;
				SaveUtils.DeleteTempDataFromSaveNamesForSlot(slot);
				Loader.LoadScene(SaveUtils.LoadDataFromSlot(slot).sceneName);
			}
		}
		else
		{
			isActive = false;
			GameSettings.CHOSEN_SAVE_SLOT = slot;
			if (SaveUtils.CanLoadFromSlot(slot))
			{
				DispatchMessage("OnSaveSlotInUse");
			}
			else
			{
				OnStartNewGame();
			}
		}
	}
}
