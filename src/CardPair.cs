using System.Collections.Generic;

/// <summary>
/// One result of scoring a hand: a kind of pair with the ranks it is made of. A new CardPair
/// has exists false and counts as an empty high card.
/// </summary>
public class CardPair {

	public bool exists;
	public PairTypes pairType;
	public List<PokerCardRanks> pokerCardRanks;
	public PokerCardRanks highestPokerCardRank;
	/// <summary>
	/// How many cards share the rank, for the of-a-kind results.
	/// </summary>
	public int cardWithSameRank;
	/// <summary>
	/// The summed rank values that break a tie between equal pair types.
	/// </summary>
	public int cumulativeScore;
	/// <summary>
	/// The rank of the three in a full house.
	/// </summary>
	public PokerCardRanks fullHouseFirstRank;
	/// <summary>
	/// The rank of the pair in a full house.
	/// </summary>
	public PokerCardRanks fullHouseSecondRank;
}
