/// <summary>
/// Card ranks; each value is the rank's worth, so the ace is high at 14.
/// </summary>
public enum PokerCardRanks {
	Two = 2,
	Three,
	Four,
	Five,
	Six,
	Seven,
	Eight,
	Nine,
	Ten,
	Jack,
	Queen,
	King,
	ACE
}
