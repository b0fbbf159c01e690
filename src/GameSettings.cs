/// <summary>
/// The game's global settings: the chosen save slot, the player's health and lives, and the names
/// under which a slot's data is kept in PlayerPrefs.
/// </summary>
public static class GameSettings
{
	/// <summary>
	/// The save slot (1 to 3) that every save name below belongs to.
	/// </summary>
	public static int CHOSEN_SAVE_SLOT = 1;

	public const int DEFAULT_HEALTH = 3;
	public const int DEFAULT_LIVES = 3;

	/// <summary>
	/// Raised by extra heart and life drops, and set back from the save on load.
	/// </summary>
	public static int MAX_HEALTH = DEFAULT_HEALTH;
	public static int MAX_LIVES = DEFAULT_LIVES;

	/// <summary>
	/// Set once a level was chosen on the level select poster.
	/// </summary>
	public static bool IS_USING_LEVELSELECT;

	/// <summary>
	/// The name of the chosen slot's saved game; every other name of the slot starts with it.
	/// </summary>
	public static string GetFullSaveName()
	{
		return "SaveSlot" + CHOSEN_SAVE_SLOT;
	}

	/// <summary>
	/// The name of the slot's list of saved names.
	/// </summary>
	public static string GetFullSaveNameAndAllSaves()
	{
		return GetFullSaveName() + "_AllSaves";
	}

	public static string GetFullSaveNameAndVinyls()
	{
		return GetFullSaveName() + "_Vinyls";
	}

	/// <summary>
	/// The name of a saved object's data; it holds the object's name, which SaveUtils searches for.
	/// </summary>
	public static string GetFullNameSavedObjects(int number, string objectName)
	{
		return GetFullSaveName() + "_" + number + "_" + objectName;
	}
}
