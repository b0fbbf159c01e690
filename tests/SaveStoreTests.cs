/*
 * Writes the save record and per-object data through SaveUtils and reads them back, against the
 * empty prefs file each test is given. The checks cover the chosen slot's record fields and the
 * marking of missing or broken records as corrupt with defaults. They also cover the split between
 * object and temporary data, gold bar counting, and deleting a slot.
 */
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class SaveStoreTests : SceneTest
{
	[Fact]
	public void TheRecordOfTheChosenSlotIsWrittenAndReadBack()
	{
		// Slot 2 is used so that slot 1 stays empty for the CanLoadFromSlot check.
		GameSettings.CHOSEN_SAVE_SLOT = 2;
		SaveUtils.SaveGame(new SaveDataCollection
		{
			sceneName = Scene.Saloon, checkPointNumber = 4, luckAmount = 3, cash = 120, cashAtStartOfLevel = 90, livesLeft = 2,
			carryingBoss = BossNames.Morton, isCarryingDeadBoss = true, extraHearts = 1, extraLives = 2,
			playerCanThrowDynamite = false, playerCanUseShotGun = true, playerCanUseShield = false
		});
		// Reloading reads the prefs back from their file, so the checks see what was stored.
		PlayerPrefs.Reload();
		SaveDataCollection loaded = SaveUtils.LoadData();
		Assert.False(loaded.isCorrupt);
		Assert.Equal((Scene.Saloon, 4, 3, 120, 90, 2), (loaded.sceneName, loaded.checkPointNumber, loaded.luckAmount, loaded.cash, loaded.cashAtStartOfLevel, loaded.livesLeft));
		Assert.Equal((BossNames.Morton, true, 1, 2), (loaded.carryingBoss, loaded.isCarryingDeadBoss, loaded.extraHearts, loaded.extraLives));
		Assert.Equal((false, true, false), (loaded.playerCanThrowDynamite, loaded.playerCanUseShotGun, loaded.playerCanUseShield));
		// Asking about slot 1 must neither find a save nor change the chosen slot.
		Assert.False(SaveUtils.CanLoadFromSlot(1));
		Assert.Equal(2, GameSettings.CHOSEN_SAVE_SLOT);
	}

	[Fact]
	public void AMissingOrBrokenRecordIsCorruptWithDefaults()
	{
		Assert.True(SaveUtils.LoadData().isCorrupt);
		// This colon-joined record is stored under the current save name, yet LoadData still marks
		// it corrupt and falls back on checkpoint 1, the default lives and all three abilities
		// off.
		PlayerPrefs.SetString(GameSettings.GetFullSaveName(), "Mine:3:0:50:50:1:None:False:0:0:True:True");
		SaveDataCollection broken = SaveUtils.LoadData();
		Assert.True(broken.isCorrupt);
		Assert.Equal((1, GameSettings.DEFAULT_LIVES, false, false, false), (broken.checkPointNumber, broken.livesLeft,
			broken.playerCanThrowDynamite, broken.playerCanUseShotGun, broken.playerCanUseShield));
	}

	[Fact]
	public void ObjectDataAndTemporaryDataAreKeptApart()
	{
		SaveUtils.SaveDataForSavedObjects(1, "Door", "open:locked");
		// The same object name with TMP_PREFIX is a separate entry and does not show in the
		// unprefixed lookup.
		SaveUtils.SaveDataForSavedObjects(1, SaveUtils.TMP_PREFIX + "Door", "ajar");
		Assert.Equal(new[] { "open", "locked" }, SaveUtils.LoadDataForSavedObjectsSplitted(1, "Door"));
		// Deleting temporary data removes only the prefixed entry, and a missing entry reads as
		// "".
		SaveUtils.DeleteTempDataFromSaveNamesForSlot(1);
		Assert.Equal("", SaveUtils.LoadFullDataForSavedObjects(1, SaveUtils.TMP_PREFIX + "Door"));
		Assert.Equal("open:locked", SaveUtils.LoadFullDataForSavedObjects(1, "Door"));
	}

	[Fact]
	public void GoldBarsAreCountedAndDeletingASlotRemovesAllItsData()
	{
		SaveUtils.SaveGame(new SaveDataCollection { sceneName = Scene.Mine });
		SaveUtils.SaveDataForSavedObjects(1, "GoldBar1", "True");
		SaveUtils.SaveDataForSavedObjects(2, "GoldBar1", "True");
		SaveUtils.SaveDataForSavedObjects(2, "Door", "open");
		// A gold bar in level 1 and one in level 2 count as 2 for the slot, and deleting the slot
		// brings that to 0 and removes its other object data.
		Assert.Equal(2, SaveUtils.LoadGoldBarsCollected());
		SaveUtils.DeleteAllSaveDataForCurrentSlot();
		Assert.Equal(0, SaveUtils.LoadGoldBarsCollected());
		Assert.False(SaveUtils.CanLoad());
		Assert.Equal("", SaveUtils.LoadFullDataForSavedObjects(2, "Door"));
	}
}
