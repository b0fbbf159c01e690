/// <summary>
/// The outcome of a luck roll. LuckUtil gives LUCKY or UNLUCKY; NONE is the value before a roll.
/// </summary>
public enum LuckTypes
{
	NONE,
	LUCKY,
	UNLUCKY,
	LOSE
}
