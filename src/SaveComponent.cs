using UnityEngine;

/// <summary>
/// Saves an object's state in the chosen slot under villageNumber and objectName, and loads it on
/// Start. Temporary data is kept under the same name with SaveUtils.TMP_PREFIX, so it is dropped
/// with the slot's other temporary data.
/// </summary>
public class SaveComponent : MonoBehaviour
{
	public int villageNumber;
	public string objectName;

	public virtual void Start()
	{
		Load();
	}

	public virtual void Save(bool saveTmpData = false)
	{
	}

	public virtual void Load(bool loadTmpData = false)
	{
	}

	protected void SaveData(string data)
	{
		SaveUtils.SaveDataForSavedObjects(villageNumber, objectName, data);
	}

	/// <summary>
	/// Empty when nothing was saved.
	/// </summary>
	protected string LoadFullData()
	{
		return SaveUtils.LoadFullDataForSavedObjects(villageNumber, objectName);
	}

	protected string[] LoadDataSplitted()
	{
		return SaveUtils.LoadDataForSavedObjectsSplitted(villageNumber, objectName);
	}

	protected void SaveTmpData(string data)
	{
		SaveUtils.SaveDataForSavedObjects(villageNumber, SaveUtils.TMP_PREFIX + objectName, data);
	}

	protected string LoadFullTmpData()
	{
		return SaveUtils.LoadFullDataForSavedObjects(villageNumber, SaveUtils.TMP_PREFIX + objectName);
	}

	protected void ResetData()
	{
		SaveUtils.DeleteDataFromSaveNamesForCurrentSlot(GameSettings.GetFullNameSavedObjects(villageNumber, objectName));
	}

	protected void ResetTmpData()
	{
		SaveUtils.DeleteDataFromSaveNamesForCurrentSlot(GameSettings.GetFullNameSavedObjects(villageNumber, SaveUtils.TMP_PREFIX + objectName));
	}
}
