/// <summary>
/// The actions a poker player can choose on their turn.
/// </summary>
public enum PokerActions {
	BET,
	CALL,
	CHECK,
	FOLD,
	RAISE
}
