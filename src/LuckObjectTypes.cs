/// <summary>
/// The kinds of luck object; a LuckTriggerListener lists the kinds its luck is rolled onto.
/// </summary>
public enum LuckObjectTypes
{
	BULLET,
	ENEMY_BULLET
}
