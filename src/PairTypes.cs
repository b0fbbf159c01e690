/// <summary>
/// The kinds of poker hands, weakest first; the enum values are compared to find the best hand.
/// </summary>
public enum PairTypes {
	HIGH_CARD,
	ONE_PAIR,
	TWO_PAIR,
	THREE_OF_A_KIND,
	STRAIGHT,
	FLUSH,
	FULLHOUSE,
	FOUR_OF_A_KIND,
	STRAIGHT_FLUSH,
	ROYAL_FLUSH
}
