/*
 * Builds test hands of PokerCard objects from an array of ranks, one card per rank in the same
 * order. Suits are either left as constructed or spread so that no five cards share one.
 */
using UnityEngine;

public class CardPairTestHelper {
    public CardPairTestHelper() {

    }   

    public static PokerCard[] CreateCardsWithRanks(PokerCardRanks[] pokerCardRanks) {
        PokerCard[] pokerCards = new PokerCard[pokerCardRanks.Length];
        for(int i=0; i<pokerCardRanks.Length; i++) {
            pokerCards[i] = new PokerCard();
            pokerCards[i].rank = pokerCardRanks[i];
        }

        return pokerCards;
    }

    public static PokerCard[] CreateCardsWithRanksWithDifferentSuits(PokerCardRanks[] pokerCardRanks) {
        PokerCard[] pokerCards = new PokerCard[pokerCardRanks.Length];
        int suitCounter = 0;
        for(int i=0; i<pokerCardRanks.Length; i++) {
            pokerCards[i] = new PokerCard();
            pokerCards[i].rank = pokerCardRanks[i];
            suitCounter++;
            // The counter rises before it is used, so the suit values run 1, 2, 3, 0, 1, 2, 3.
            // Seven cards therefore put at most two on any one value.
            if(suitCounter > 3) {
                suitCounter = 0;
            }
            pokerCards[i].suit = (Suits)suitCounter;
        }

        return pokerCards;
    }
}
