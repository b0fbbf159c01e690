/// <summary>
/// What the duck companion does; each DuckAction on the duck's "Actions" child is one of these.
/// NONE is never switched to, so a DuckActionManager left at NONE starts no action.
/// </summary>
public enum DuckActionType
{
	NONE,
	FLYIDLE,
	FLYRANDOMLY,
	REST,
	CONFUSE,
	ATTACK,
	RETRIEVE,
	RETRIEVELUCKCHARM
}
