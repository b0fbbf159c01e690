/// <summary>
/// The betting rounds of a hand, in the order they are played.
/// </summary>
public enum PokerRoundType {
	PREFLOP,
	FLOP,
	TURN,
	RIVER
}
