/*
 * Builds, shuffles and deals the cards. GenerateDeck makes one card per suit and rank, Shuffle
 * reorders the list, and DrawCards removes cards from its front. Drawn cards leave the list, so
 * ResetDeck destroys only the cards still in the deck.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PokerDeck : MonoBehaviour {

	public PokerCard pokerCardPrefab;
	public List<PokerCard> pokerCards;
	public Vector3 cardOffset;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ResetDeck() {
		pokerCards.ForEach (delegate(PokerCard pokerCard) {
			Destroy(pokerCard.gameObject);
		});
		pokerCards = new List<PokerCard>();
	}

	public void GenerateDeck() {
		int suitsAmount = Enum.GetNames (typeof(Suits)).Length;
		int pokerCardRanksAmount = Enum.GetNames (typeof(PokerCardRanks)).Length;

		string[] suitNames = Enum.GetNames (typeof(Suits));
		string[] pokerCardRanksNames = Enum.GetNames (typeof(PokerCardRanks));

		Vector3 currentCardOffset = this.transform.position;

		this.pokerCards = new List<PokerCard>();
		// Cards are laid out from the deck's position, each shifted by cardOffset from the last.
		// With 4 suits and 13 ranks, this makes 52 cards in enum order.
		for (int i = 0; i < suitsAmount; i++) {
			for (int j = 0; j < pokerCardRanksAmount; j++) {
				PokerCard pokerCard = (PokerCard) Instantiate (pokerCardPrefab, currentCardOffset, Quaternion.identity);
				pokerCard.SetSuit ((Suits)Enum.Parse (typeof(Suits), suitNames[i]));
				pokerCard.SetRank ((PokerCardRanks)Enum.Parse (typeof(PokerCardRanks), pokerCardRanksNames[j]));
				pokerCard.transform.parent = this.transform;
				// Turned once here; PokerManager flips cards again when it shows them.
				pokerCard.Flip ();
				pokerCards.Add (pokerCard);
				currentCardOffset += cardOffset;
			}
		}
	}

	public PokerCard[] DrawCards(int amount) {
		PokerCard[] drawnCards = new PokerCard[amount];
		for (int i = 0; i < amount; i++) {
			// Always takes index 0, so draws follow the shuffled order. Asking for more cards than
			// remain throws from the list indexer.
			drawnCards [i] = pokerCards [0];
			pokerCards.RemoveAt (0);
		}
		return drawnCards;
	}

	public void Shuffle() {
		// The list is replaced by the one RandomHelper returns.
		pokerCards = RandomHelper.ShuffleRandomly (pokerCards);
	}

}
