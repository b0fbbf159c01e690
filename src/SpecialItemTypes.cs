/// <summary>
/// The special item the player holds; NONE comes first, so a new SpecialItemComponent holds none.
/// </summary>
public enum SpecialItemTypes {
	NONE,
	SHIELD,
	DYNAMITE,
	SHOTGUN
}
