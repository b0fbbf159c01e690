/*
 * Turns a set of poker cards into a list of CardPair hand entries that PokerWinnerDecider ranks
 * and compares. GetPairsWithDuplicates first groups the cards by rank. It then derives two pair
 * and full house from those groups, checks the raw cards for a flush and a straight, and finally
 * looks for a straight inside one suit once a flush is present. Each finder returns new CardPair()
 * without setting exists when it finds nothing, and AddToPairs drops such entries. The result
 * therefore holds only found entries, possibly several of the same type.
 */
using System.Collections.Generic;
using UnityEngine;
public class CardPairLogic  {
  
    /// <summary>
    /// The order matters: two pair and full house read the of-a-kind results already in the list,
    /// and the straight-flush check reads the flush added before it.
    /// </summary>
    public static List<CardPair> GetPairsWithDuplicates(PokerCard[] pokerCards) {
        List<CardPair> pairs = new List<CardPair>();
        // Gives one entry per distinct rank, with single cards included as HIGH_CARD, so no rank
        // shows up in two of-a-kind entries.
        AddRangeToPairs(pairs, FindOfAKindPairs(pokerCards));
        // Only ONE_PAIR entries count toward two pair; a three of a kind is not split into a pair
        // here.
        AddToPairs(pairs, FindTwoPair(pairs));           
        AddToPairs(pairs, FindFullHouse(pairs));            
        AddToPairs(pairs, FindFlush(pokerCards));          
        AddToPairs(pairs, FindStraight(pokerCards));       
        // Takes the list, to see whether a flush was found, and the raw cards, to rebuild
        // straights per suit.
        AddToPairs(pairs, FindStraightOrRoyalFlush(pairs, pokerCards));
        return pairs;
    }

    /// <summary>
    /// Routes each entry through AddToPairs so batch results are filtered the same way as single
    /// ones.
    /// </summary>
    private static void AddRangeToPairs(List<CardPair> pairs, List<CardPair> newPairs) {
        newPairs.ForEach(newPair => AddToPairs(pairs, newPair));
    }

    /// <summary>
    /// Finders report "nothing found" by leaving exists unset, so only entries marked as found
    /// enter the list.
    /// </summary>
    private static void AddToPairs(List<CardPair> pairs, CardPair newPair) {
        if (newPair.exists) {
            pairs.Add(newPair);
        }
    }

    
    /// <summary>
    /// Finds the straight or royal flush. Can only called from GetPairsWithDuplicates
    /// </summary>
    /// <param name="sourcePairs">Source pairs.</param>
    /// <param name="pokerCards">The cards; the straight must lie within one suit.</param>
    private static CardPair FindStraightOrRoyalFlush(List<CardPair> sourcePairs, PokerCard[] pokerCards) {
        CardPair straightOrRoyalFlush = new CardPair();
        bool isFlush = false;
        bool isStraightRoyal = false;
        // The flush entry only gates the search; its suit is not read, so every suit is tested
        // below.
        foreach (CardPair sourcePair in sourcePairs) {
            if (sourcePair.pairType == PairTypes.FLUSH) {
                isFlush = true;
            }
        }
        if (isFlush) {
            foreach (Suits suit in System.Enum.GetValues(typeof(Suits))) {
                // Runs the ordinary straight scan over the cards of one suit only, so all five
                // ranks share that suit; if more than one suit qualified, the later suit in enum
                // order overwrites the earlier.
                CardPair sourcePair = FindStraight(System.Array.FindAll(pokerCards, pokerCard => pokerCard.suit == suit));
                if (sourcePair.pairType == PairTypes.STRAIGHT) {
                    straightOrRoyalFlush.cardWithSameRank = sourcePair.cardWithSameRank;
                    straightOrRoyalFlush.pokerCardRanks = sourcePair.pokerCardRanks;
                    straightOrRoyalFlush.highestPokerCardRank = sourcePair.highestPokerCardRank;
                    isStraightRoyal = true;
                    straightOrRoyalFlush.exists = true;
                }
            }
        }
        if (isStraightRoyal) {
            //check if its a royal flush. An straight flush with Aces and a Ten
            if (straightOrRoyalFlush.pokerCardRanks.Contains(PokerCardRanks.ACE) 
             && straightOrRoyalFlush.pokerCardRanks.Contains(PokerCardRanks.Ten)) {
                straightOrRoyalFlush.pairType = PairTypes.ROYAL_FLUSH;
            } else {
                straightOrRoyalFlush.pairType = PairTypes.STRAIGHT_FLUSH;
            }
            return straightOrRoyalFlush;
        }
        return new CardPair();
    }

 
    private static CardPair FindStraight(PokerCard[] pokerCards) {
        // Keyed by rank, the SortedList keeps distinct ranks in ascending enum order; the
        // ContainsKey check matters because Add throws on an existing key.
        SortedList<PokerCardRanks, int> ranks = new SortedList<PokerCardRanks, int>();
        foreach (PokerCard pokerCard in pokerCards) {
            if (!ranks.ContainsKey(pokerCard.rank)) {
                ranks.Add(pokerCard.rank, (int)pokerCard.rank);
            }
        }
        CardPair straight = new CardPair();
        straight.pokerCardRanks = new List<PokerCardRanks>();
        // Counts the unit steps in the current run; four steps mean five consecutive ranks.
        int straightSum = 0;

        //special case for aces
        if (ranks.ContainsKey(PokerCardRanks.ACE) && ranks.ContainsKey(PokerCardRanks.Two) 
         && ranks.ContainsKey(PokerCardRanks.Three) && ranks.ContainsKey(PokerCardRanks.Four) 
         && ranks.ContainsKey(PokerCardRanks.Five) && !ranks.ContainsKey(PokerCardRanks.Six)) {
            straight.pokerCardRanks.Add(PokerCardRanks.ACE);
            straight.pokerCardRanks.Add(PokerCardRanks.Two);
            straight.pokerCardRanks.Add(PokerCardRanks.Three);
            straight.pokerCardRanks.Add(PokerCardRanks.Four);
            straight.pokerCardRanks.Add(PokerCardRanks.Five);
            straight.highestPokerCardRank = PokerCardRanks.Five;
            straight.exists = true;
            straight.pairType = PairTypes.STRAIGHT;
            return straight;
        }

        // Walks adjacent ranks from the top down, so the first run of five found is the highest
        // straight. Example: values 3,4,5,6,7,9 give a gap at 9/7 and then steps at 7/6, 6/5, 5/4
        // and 4/3, building [7,6,5,4,3] with 7 highest. Fewer than two distinct ranks skip the
        // loop.
        for (int i = ranks.Count - 2; i > -1; i--) {
            int leftCardInValue = ranks.Values[i + 1];
            int rightCardInValue = ranks.Values[i];
            int cardValueDistance = Mathf.Abs(leftCardInValue - rightCardInValue);
 
            if (cardValueDistance == 1) {
                straightSum++;
                straight.pokerCardRanks.Add(ranks.Keys[i + 1]);
                if (straightSum == 4) {
                    // Adds the low end of the fourth step to complete five ranks; this list is
                    // descending, so index 0 is the highest.
                    straight.pokerCardRanks.Add(ranks.Keys[i]);
                   
                    straight.highestPokerCardRank = straight.pokerCardRanks[0];
                    straight.exists = true;
                    straight.pairType = PairTypes.STRAIGHT;
                    return straight;
                }
            } else {
                straightSum = 0;
                straight.pokerCardRanks.Clear();
            }
        }
        return new CardPair();
    }


    private static CardPair FindFlush(PokerCard[] pokerCards) {
        CardPair flush = new CardPair();
        flush.pokerCardRanks = new List<PokerCardRanks>();
        // Returns the first suit, in enum order, that has at least five cards.
        foreach (Suits suit in System.Enum.GetValues(typeof(Suits))) {
            int sumOfSuits = 0;
            // Rebuilt per suit so that ranks from an earlier suit do not carry over.
            flush.pokerCardRanks = new List<PokerCardRanks>();
            foreach (PokerCard pokerCard in pokerCards) {
                if (pokerCard.suit == suit) {
                    sumOfSuits++;
                    flush.pokerCardRanks.Add(pokerCard.rank);
                }
            }
            if (sumOfSuits >= 5) {
                flush.exists = true;
                // Sorts ascending, then drops the lowest ranks so only the top five remain, with
                // the highest at the last index. Seven cards of one suit make RemoveRange(0, 2)
                // remove the two lowest.
                flush.pokerCardRanks.Sort();
                flush.pairType = PairTypes.FLUSH;
                if (flush.pokerCardRanks.Count - 5 > 0) {
                    flush.pokerCardRanks.RemoveRange(0, flush.pokerCardRanks.Count - 5);
                }
                flush.highestPokerCardRank = flush.pokerCardRanks[flush.pokerCardRanks.Count - 1];
                return flush;
            }
        }
        return new CardPair();
    }

    private static CardPair FindFullHouse(List<CardPair> sourcePairs) {
        // pair holds the candidate for the two of the full house, and threeOfAKind holds the
        // highest three of a kind seen so far.
        CardPair pair = new CardPair();
        CardPair threeOfAKind = new CardPair();

        foreach (CardPair sourcePair in sourcePairs) {
            if (sourcePair.pairType == PairTypes.ONE_PAIR) {
                // The highest pair is kept. Of two threes of a kind, the higher is used and the
                // lower serves as the pair (seven cards then hold no other pair).
                if (!pair.exists || (pair.exists && (int)sourcePair.highestPokerCardRank > (int)pair.highestPokerCardRank)) {
                    pair = sourcePair;
                    pair.exists = true;
                }
            }   
            if (sourcePair.pairType == PairTypes.THREE_OF_A_KIND) {
                // Example: threes valued 5 then 9. The first sets three to 5 and leaves pair
                // unchanged; the second finds 5 not above 9, so pair becomes 5 and three becomes
                // 9. In the order 9 then 5, this branch makes 5 the pair.
                if (threeOfAKind.exists && (int)threeOfAKind.highestPokerCardRank > (int)sourcePair.highestPokerCardRank) {
                    pair = sourcePair;
                } else {
                    pair = threeOfAKind.exists ? threeOfAKind : pair;
                    threeOfAKind = sourcePair;
                }
            }
        }
        if (pair.exists && threeOfAKind.exists) {
            CardPair fullHouse = new CardPair();
            fullHouse.pairType = PairTypes.FULLHOUSE;
            fullHouse.pokerCardRanks = new List<PokerCardRanks>();
            fullHouse.exists = true;
            // Holds the pair's rank followed by the three's rank, one each, because every
            // of-a-kind entry carries a single rank.
            fullHouse.pokerCardRanks.AddRange(pair.pokerCardRanks);
            fullHouse.pokerCardRanks.AddRange(threeOfAKind.pokerCardRanks);
            fullHouse.fullHouseFirstRank = threeOfAKind.pokerCardRanks[0];
            fullHouse.fullHouseSecondRank = pair.pokerCardRanks[0];
            // Both branches yield the three's rank, so the highest rank is always the three of a
            // kind's.
            fullHouse.highestPokerCardRank = (int)threeOfAKind.pokerCardRanks[0] > (int)threeOfAKind.pokerCardRanks[0] ?
            threeOfAKind.pokerCardRanks[0] : threeOfAKind.pokerCardRanks[0];
            
            return fullHouse;
        }
        return new CardPair();
    }


    private static CardPair FindTwoPair(List<CardPair> sourcePairs) {
        // Keys are unique because FindOfAKindPairs makes one entry per rank, so Add cannot hit a
        // duplicate.
        SortedList<PokerCardRanks, int> foundTwoPairs = new SortedList<PokerCardRanks, int>();
        foreach (CardPair pair in sourcePairs) {
            if (pair.pairType == PairTypes.ONE_PAIR) {
                foundTwoPairs.Add(pair.highestPokerCardRank, (int)pair.highestPokerCardRank);
            }
        }

        if (foundTwoPairs.Count >= 2) {
            CardPair twoPair = new CardPair();
            twoPair.exists = true;
            twoPair.pairType = PairTypes.TWO_PAIR;
            twoPair.pokerCardRanks = new List<PokerCardRanks>();
            int twoPairSum = 0;
            // Reads from the top of the ascending list and keeps the two highest pair ranks; a
            // third pair is dropped.
            for (int i = foundTwoPairs.Count - 1; i > -1; i--) {
                if (twoPairSum < 2) {
                    twoPair.pokerCardRanks.Add(foundTwoPairs.Keys[i]);
                    twoPairSum++;
                }

            }
            for (int i = 0; i < twoPair.pokerCardRanks.Count; i++) {
                // Adds each kept rank's value twice; pairs valued 12 and 8 add 40.
                twoPair.cumulativeScore += (int)twoPair.pokerCardRanks[i] * 2;
            }
            twoPair.highestPokerCardRank = foundTwoPairs.Keys[foundTwoPairs.Count-1];
            return twoPair;
        }
        return new CardPair();
    }

   

    private static List<CardPair> FindOfAKindPairs(PokerCard[] pokerCards) {
        List<CardPair> pairs = new List<CardPair>();
        // Grouped ranks are removed from availableCards, so a later card of the same rank finds
        // nothing and is skipped by the count check.
        List<PokerCard> availableCards = new List<PokerCard>(pokerCards);
       
        for (int i = 0; i < pokerCards.Length; i++) {
            PokerCardRanks currentPokerCardRank = pokerCards[i].rank;
            CardPair newPair = new CardPair();
            newPair.pokerCardRanks = new List<PokerCardRanks>();
            List<PokerCard> foundCards = availableCards.FindAll(pokerCard => pokerCard.rank == currentPokerCardRank);
            int sumOfAvailableCard = foundCards.Count;
            availableCards.RemoveAll(pokerCard => pokerCard.rank == currentPokerCardRank);

            if (sumOfAvailableCard > 0) {
       
                // Maps the count to a hand type; a count above four leaves pairType unset.
                if (sumOfAvailableCard == 1) {
                    newPair.pairType = PairTypes.HIGH_CARD;
                } else if (sumOfAvailableCard == 2) {
                    newPair.pairType = PairTypes.ONE_PAIR;
                } else if (sumOfAvailableCard == 3) {
                    newPair.pairType = PairTypes.THREE_OF_A_KIND;
                } else if (sumOfAvailableCard == 4) {
                    newPair.pairType = PairTypes.FOUR_OF_A_KIND;
                }
                // Rank value times count: three cards of value 7 score 21.
                newPair.cumulativeScore = (int)currentPokerCardRank * sumOfAvailableCard;
                newPair.cardWithSameRank = foundCards.Count;
                List<PokerCardRanks> pokerCardRanks = new List<PokerCardRanks>();
                pokerCardRanks.Add(currentPokerCardRank);
                newPair.pokerCardRanks = pokerCardRanks;
                newPair.highestPokerCardRank = currentPokerCardRank;
          
                newPair.exists = true;
                pairs.Add(newPair);
            }
        }
        return pairs;
    }

    
}
