/// <summary>
/// Card suits; ToString() is the name of the suit sprite on the card.
/// </summary>
public enum Suits {
	Clubs,
	Diamonds,
	Hearts,
	Spades
}
