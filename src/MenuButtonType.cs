/// <summary>
/// What a menu button does when pressed; each Menu answers the types it shows.
/// </summary>
public enum MenuButtonType
{
	EXIT,
	STARTGAME,
	LOADGAME,
	SETTINGS,
	RESTART,
	YES,
	NO
}
