/*
 * Persists one game save per slot in PlayerPrefs. The main record is a colon-joined string of
 * thirteen fields under the slot's save name, and keys written by DoSave and
 * SaveDataForSavedObjects are also listed, colon-joined, under a separate index key so that name
 * searches and slot-wide deletes can find them. Vinyl numbers live in their own colon-joined
 * string. Each method taking a slot number temporarily overwrites GameSettings.CHOSEN_SAVE_SLOT,
 * calls the current-slot version under that setting, and restores the previous slot. LoadData
 * turns absent or unreadable records into defaults with isCorrupt set rather than throwing.
 */
using UnityEngine;
using System.Collections.Generic;

//Temp save data always prefixed with tmp_
public class SaveUtils {

    /// <summary>
    /// Separates record fields, index entries and vinyl numbers, so no stored value or key name may
    /// itself contain a colon.
    /// </summary>
    public static char DATA_SPLITTER = ':';
    /// <summary>
    /// Matched with Contains, so any indexed key containing tmp_ anywhere counts as temporary, not
    /// only keys that start with it.
    /// </summary>
    public static string TMP_PREFIX = "tmp_";

    public static void SaveGame(SaveDataCollection saveDataCollection){
        DoSave (saveDataCollection);
    }

	public static bool CanLoadFromSlot(int slot){
		int chosenSlotBeforeSaveUtils = GameSettings.CHOSEN_SAVE_SLOT;
		GameSettings.CHOSEN_SAVE_SLOT = slot;
		bool canLoad = CanLoad ();
		GameSettings.CHOSEN_SAVE_SLOT = chosenSlotBeforeSaveUtils;
		return canLoad;
	}

	public static SaveDataCollection LoadDataFromSlot(int slot){
		int chosenSlotBeforeSaveUtils = GameSettings.CHOSEN_SAVE_SLOT;
		GameSettings.CHOSEN_SAVE_SLOT = slot;
		SaveDataCollection saveDataCollection = LoadData();
		GameSettings.CHOSEN_SAVE_SLOT = chosenSlotBeforeSaveUtils;
		return saveDataCollection;
	}

    /// <summary>
    /// Runs a full parse, so this is false for an empty slot and for any record with a missing or
    /// unreadable field.
    /// </summary>
    public static bool CanLoad(){
        return !LoadData ().isCorrupt;
    }

    private static void DoSave(SaveDataCollection saveDataCollection){
        // Field order here is the index order LoadData reads back, from 0 for the scene to 12 for
        // the shield flag, so adding or moving a field means changing both. Enums are written by
        // name and booleans as True or False.
        string objectToSave = saveDataCollection.sceneName.ToString () + DATA_SPLITTER + 
			       	saveDataCollection.checkPointNumber + DATA_SPLITTER + 
			          	saveDataCollection.luckAmount + DATA_SPLITTER + 
						saveDataCollection.cash + DATA_SPLITTER + 
						saveDataCollection.cashAtStartOfLevel + DATA_SPLITTER +
						saveDataCollection.livesLeft + DATA_SPLITTER +
						saveDataCollection.carryingBoss + DATA_SPLITTER +
						saveDataCollection.isCarryingDeadBoss + DATA_SPLITTER +
						saveDataCollection.extraHearts + DATA_SPLITTER +
						saveDataCollection.extraLives + DATA_SPLITTER +
					   saveDataCollection.playerCanThrowDynamite + DATA_SPLITTER +
					   saveDataCollection.playerCanUseShotGun + DATA_SPLITTER +
					   saveDataCollection.playerCanUseShield;
       
        PlayerPrefs.SetString (GameSettings.GetFullSaveName(), objectToSave);

		// Registration calls PlayerPrefs.Save itself, which already flushes the record written
		// above.
		AddSaveNameToSaveNamesForSlot (GameSettings.GetFullSaveName());

		PlayerPrefs.Save ();
        Logger.Log ("saved : -" + objectToSave + "- to slot : " + GameSettings.GetFullSaveName());
    }

	/// <summary>
	/// Lists the key in the slot index as well as writing the value, so the name searches and
	/// slot-wide deletes can reach it.
	/// </summary>
	public static void SaveDataForSavedObjects(int number, string objectName, string dataToSave){
		//Save with name+number
		PlayerPrefs.SetString (GameSettings.GetFullNameSavedObjects (number, objectName), dataToSave);

		//Save full name
		AddSaveNameToSaveNamesForSlot (GameSettings.GetFullNameSavedObjects (number, objectName));

		PlayerPrefs.Save ();
	}

	public static int LoadGoldBarsCollectedFromSlot(int chosenSlot){
		int chosenSlotBeforeSaveUtils = GameSettings.CHOSEN_SAVE_SLOT;
		GameSettings.CHOSEN_SAVE_SLOT = chosenSlot;
		int goldBars = 0;
		goldBars += FindAllSavedObjectsWithObjectName ("GoldBar").Count;
		GameSettings.CHOSEN_SAVE_SLOT = chosenSlotBeforeSaveUtils;
		return goldBars;
	}

	/// <summary>
	/// Only the checkpoint changes; on a missing record this writes LoadData's defaults out as a
	/// new record.
	/// </summary>
	public static void ResetLevelCheckPoint(){
		SaveDataCollection saveDataCollection = LoadData ();
		saveDataCollection.checkPointNumber = 1;
		SaveGame (saveDataCollection);
	}

	public static void DeleteTempDataFromSaveNamesForSlot(int slotNumber){
		int chosenSlotBeforeSaveUtils = GameSettings.CHOSEN_SAVE_SLOT;
		GameSettings.CHOSEN_SAVE_SLOT = slotNumber;
		DeleteTempDataFromSaveNamesForCurrentSlot ();
		GameSettings.CHOSEN_SAVE_SLOT = chosenSlotBeforeSaveUtils;
	}

	public static void DeleteTempDataFromSaveNamesForCurrentSlot(){
		List<string> deletableData = FindAllSavedObjectsWithObjectName (TMP_PREFIX);
		for (int i = 0; i < deletableData.Count; i++) {
			DeleteDataFromSaveNamesForCurrentSlot (deletableData [i]);
			Logger.Log ("Removed " + deletableData [i] + " from the temp data!");
		}
	}

	public static int LoadGoldBarsCollected(){
		return FindAllSavedObjectsWithObjectName ("GoldBar").Count;
	}

	public static SaveDataCollection ParseSavedDataFromSlot(int slotNumber){
		int chosenSlotBeforeSaveUtils = GameSettings.CHOSEN_SAVE_SLOT;
		GameSettings.CHOSEN_SAVE_SLOT = slotNumber;
		SaveDataCollection saveDataCollection = LoadData ();
		GameSettings.CHOSEN_SAVE_SLOT = chosenSlotBeforeSaveUtils;
		return saveDataCollection;
	}

	/// <summary>
	/// Substring search over the slot index: for an index of a_GoldBar:b_GoldBar:c_Door, a search
	/// for GoldBar returns the first two entries. The gold-bar counts are made this way.
	/// </summary>
	public static List<string> FindAllSavedObjectsWithObjectName(string objectName){
		List<string> objectsToReturn = new List<string>();
		string allData = PlayerPrefs.GetString (GameSettings.GetFullSaveNameAndAllSaves ());
		string[] savedData = allData.Split (DATA_SPLITTER);

		for (int i = 0; i < savedData.Length; i++) {
			if(savedData[i].Contains(objectName)){
				Logger.Log (savedData[i]);
				objectsToReturn.Add (savedData [i]);
			}
		}

		return objectsToReturn;
	}

	public static string[] LoadAllCollectedVinylsSplittedFomSlot(int chosenSlot){
		int chosenSlotBeforeSaveUtils = GameSettings.CHOSEN_SAVE_SLOT;
		GameSettings.CHOSEN_SAVE_SLOT = chosenSlot;

		string vinylDatum = LoadAllCollectedVinyls ();

		// Stays null, not an empty array, when nothing is stored; the current-slot version below
		// behaves the same.
		string[] vinyls = null;
		if(vinylDatum.Length > 0){
			vinyls = vinylDatum.Split (DATA_SPLITTER);
		}
		GameSettings.CHOSEN_SAVE_SLOT = chosenSlotBeforeSaveUtils;
		return vinyls;
	}

	public static string[] LoadAllCollectedVinylsSplitted(){
		string vinylDatum = LoadAllCollectedVinyls ();

		string[] vinyls = null;
		if(vinylDatum.Length > 0){
			vinyls = vinylDatum.Split (DATA_SPLITTER);
		}
		return vinyls;	
	}

	public static string LoadAllCollectedVinyls(){
		return PlayerPrefs.GetString (GameSettings.GetFullSaveNameAndVinyls ());
	}

	public static void SaveAllCollectedVinyls(string value){
		PlayerPrefs.SetString (GameSettings.GetFullSaveNameAndVinyls (), value);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Appends without a duplicate check: empty storage plus 3 gives 3, then adding 7 gives 3:7.
	/// </summary>
	public static void AddVinylToCollection (string numberOfTheVinyl){
		string existingVinylNumbers = LoadAllCollectedVinyls ();
		if (existingVinylNumbers.Length > 0) {
			existingVinylNumbers += DATA_SPLITTER;
		}
		existingVinylNumbers += numberOfTheVinyl;
		Logger.Log (existingVinylNumbers);
		SaveAllCollectedVinyls (existingVinylNumbers);
	}

	public static string[] LoadDataForSavedObjectsSplitted (int number, string objectName){
		string objectsReceived = PlayerPrefs.GetString (GameSettings.GetFullNameSavedObjects (number, objectName));
		string[] parsedReceives = null;
		// Adding string.Empty turns the char into a string for Contains. Without a colon, the
		// whole value comes back as a one-element array, which holds an empty string when the key
		// is missing.
		if (objectsReceived.Contains (DATA_SPLITTER + string.Empty)) {
			parsedReceives = objectsReceived.Split (DATA_SPLITTER);
		} else {
			parsedReceives = new string[1];
			parsedReceives [0] = objectsReceived;
		}

		return parsedReceives;
	}

	public static string LoadFullDataForSavedObjects(int number, string objectName){
		return PlayerPrefs.GetString (GameSettings.GetFullNameSavedObjects (number, objectName));
	}

    public static SaveDataCollection LoadData(){
        SaveDataCollection savedData = new SaveDataCollection();
        string loadData = PlayerPrefs.GetString (GameSettings.GetFullSaveName());
        string[] splittedSavedData = loadData.Split (DATA_SPLITTER);
        // PlayerPrefs returns an empty string for a missing key, and splitting that gives one
        // element, so a missing record takes the else branch.
        if (splittedSavedData.Length > 1) {
            try {
                savedData.sceneName =(Scene) System.Enum.Parse (typeof(Scene), splittedSavedData [0]);
                savedData.checkPointNumber = System.Convert.ToInt32 (splittedSavedData [1]);
                savedData.luckAmount = System.Convert.ToInt32 (splittedSavedData [2]);
				savedData.cash = System.Convert.ToInt32 (splittedSavedData [3]);
				savedData.cashAtStartOfLevel = System.Convert.ToInt32 (splittedSavedData [4]);
				savedData.livesLeft = System.Convert.ToInt32 (splittedSavedData [5]);

				// A boss name that fails to parse is only logged; carryingBoss keeps its default
				// and the record is not marked corrupt.
				try{
					savedData.carryingBoss = (BossNames)System.Enum.Parse (typeof(BossNames), splittedSavedData [6]);
				}catch(System.ArgumentException){
					Logger.Log ("not carrying boss, exception");
				}

				// Only the exact text True counts as true.
				savedData.isCarryingDeadBoss = splittedSavedData[7] == "True" ? true : false;
				savedData.extraHearts = System.Convert.ToInt32 (splittedSavedData [8]);
				savedData.extraLives = System.Convert.ToInt32 (splittedSavedData [9]);

				savedData = LoadIfPlayerCanThrowThrowablesOrNot (splittedSavedData, savedData);


            } catch (System.Exception) {
                // A record with fewer than thirteen fields also lands here, through an index past
                // the end. Fields parsed before the failure keep their values: a record cut off
                // after cash keeps its scene, luck and cash, but checkpoint resets to 1.
                Logger.Log ("corrupt/no save data found!",LogType.Error);
                savedData.isCorrupt = true;
                savedData = FillSaveDataWithDefaults (savedData);
            }
        } else {
            Logger.Log ("corrupt/no save data found!",LogType.Error);
            savedData.isCorrupt = true;
            savedData = FillSaveDataWithDefaults (savedData);
        }

        return savedData;
    }

	/// <summary>
	/// Reads fields 10 to 12, where anything other than exactly True is false; a missing field
	/// throws into LoadData's outer catch.
	/// </summary>
	private static SaveDataCollection LoadIfPlayerCanThrowThrowablesOrNot(string[] savedData, SaveDataCollection saveDataCollection){
		SaveDataCollection saveDataToFill = saveDataCollection;

		if (savedData [10] == "True") {
			saveDataToFill.playerCanThrowDynamite = true;
		} else {
			saveDataToFill.playerCanThrowDynamite = false;
		}

		if (savedData [11] == "True") {
			saveDataToFill.playerCanUseShotGun = true;
		} else {
			saveDataToFill.playerCanUseShotGun = false;
		}

		if (savedData [12] == "True") {
			saveDataToFill.playerCanUseShield = true;
		} else {
			saveDataToFill.playerCanUseShield = false;
		}

		return saveDataToFill;
	}

	/// <summary>
	/// Only keys listed in the index are deleted, so the vinyl list, which is never registered,
	/// survives.
	/// </summary>
	public static void DeleteAllSaveDataForCurrentSlot(){
		string allData = PlayerPrefs.GetString (GameSettings.GetFullSaveNameAndAllSaves ());
		string[] savedData = allData.Split (DATA_SPLITTER);

		for (int i = 0; i < savedData.Length; i++) {
			PlayerPrefs.DeleteKey (savedData [i]);
		}

		PlayerPrefs.SetString (GameSettings.GetFullSaveNameAndAllSaves (), string.Empty);
		PlayerPrefs.Save ();
	}

	public static void DeleteDataFromSaveNamesForCurrentSlot(string saveName){
		string allData = PlayerPrefs.GetString (GameSettings.GetFullSaveNameAndAllSaves ());
		List<string> savedData = new List<string> (allData.Split (DATA_SPLITTER));

		//Delete all saved objects seperately
		for (int i = 0; i < savedData.Count; i++) {
			if (savedData [i] == saveName) {
				savedData.RemoveAt (i);
				PlayerPrefs.DeleteKey (saveName);
				// Stepping back re-checks the element that shifted into this position, so every
				// duplicate of the name is removed.
				i--;
			}
		}

		//Fill data again
		string fullData = string.Empty;
		// Rejoins the remaining names with no leading colon, and rewrites the index even when
		// nothing matched.
		for (int i = 0; i < savedData.Count; i++) {
			if(i > 0){
				fullData += DATA_SPLITTER;
			}
			fullData += savedData [i];
		}

		PlayerPrefs.SetString (GameSettings.GetFullSaveNameAndAllSaves (), fullData);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Names already listed are skipped, so saving the same key repeatedly never grows the index.
	/// </summary>
	public static void AddSaveNameToSaveNamesForSlot(string saveName){
		string allData = PlayerPrefs.GetString (GameSettings.GetFullSaveNameAndAllSaves ());
		string[] savedData = allData.Split (DATA_SPLITTER);


		bool foundSameSave = false;
		for (int i = 0; i < savedData.Length; i++) {
			if (savedData [i] == saveName) {
				foundSameSave = true;
				break;
			}
		}

		//Add new save to list
		if (!foundSameSave) {
			if(savedData.Length > 0){
				allData += DATA_SPLITTER;
			}
			allData += saveName;
		}

		PlayerPrefs.SetString (GameSettings.GetFullSaveNameAndAllSaves (), allData);
		PlayerPrefs.Save ();
	}

    /// <summary>
    /// Only these five fields are reset; the rest keep whatever was parsed before the failure, or
    /// their defaults, and isCorrupt stays as the caller set it.
    /// </summary>
    private static SaveDataCollection FillSaveDataWithDefaults(SaveDataCollection saveDataCollection){
        saveDataCollection.checkPointNumber = 1;
		saveDataCollection.livesLeft = GameSettings.DEFAULT_LIVES;
		saveDataCollection.playerCanUseShotGun = false;
		saveDataCollection.playerCanThrowDynamite = false;
		saveDataCollection.playerCanUseShield = false;
        return saveDataCollection;
    }
}
