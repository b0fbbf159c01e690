/*
 * Exercises the hand evaluator when Unity calls Start. Each test builds seven cards, passes them
 * to CardPairLogic.GetPairsWithDuplicates, and scans the returned list for an entry with an
 * expected pair type and rank. Most tests pass when they find such an entry; the no-king royal
 * flush test instead fails if any royal flush appears. Each test reports through a single
 * Assert.AssertTrue call and keeps nothing afterwards. Several tests feed identical cards but
 * expect different types, so the list must hold every hand type the cards contain, not only the
 * best one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CardPairLogicTest : MonoBehaviour {
    public CardPairLogicTest() {
    }

    /// <summary>
    /// Unity calls Start once, before the first Update. Each test builds its own card array, so one
    /// test's input never feeds another.
    /// </summary>
    void Start() {
        TestFlush();
        TestRoyalFlush();
        TestStraightFlush();
        TestStraight();
        TestFullHouse();
        TestFullHouseWithTwoFullHousesWillFindHighestFullHousePair();
        TestHighCard();
        TestTwoPair();
        TestOnePair();
        TestThreeOfAKind();
        TestFourOfAKind();
        TestFlushWithDifferentSuits();
        TestRoyalFlushWithoutKingDoesntWork();
        TestStraightWithAceAndTwoThreeFourFive();
        TestStraightWithAceAndTwoThreeFourFiveSix();
        TestStraightFlushWithAceAndTwoThreeFourFive();
        TestStraightFlushWithAceAndTwoThreeFourFiveSix();
        TestWhenThereAreThreeTwoPairsInTheGameThenTheHighestOneWillBeUsed();
    }

    /// <summary>
    /// The hand holds a pair of fives, yet the test still expects a HIGH_CARD entry whose ranks
    /// include the ace. A weaker type must therefore be listed next to the stronger one.
    /// </summary>
    private void TestHighCard() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.Three, PokerCardRanks.Five, PokerCardRanks.Five, PokerCardRanks.Six, PokerCardRanks.Seven, PokerCardRanks.ACE});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.HIGH_CARD && cardPair.pokerCardRanks.Contains(PokerCardRanks.ACE)) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// Ranks 7, 5, 2, 5, A, 2, 7 hold pairs of sevens, fives and twos. The test passes only if some
    /// TWO_PAIR entry holds both five and seven, the two highest pairs. An entry built from twos
    /// and only one of them does not satisfy it.
    /// </summary>
    private void TestWhenThereAreThreeTwoPairsInTheGameThenTheHighestOneWillBeUsed() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Seven, PokerCardRanks.Five, PokerCardRanks.Two, PokerCardRanks.Five, PokerCardRanks.ACE, PokerCardRanks.Two, PokerCardRanks.Seven});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.TWO_PAIR && cardPair.pokerCardRanks.Contains(PokerCardRanks.Five) && cardPair.pokerCardRanks.Contains(PokerCardRanks.Seven)) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// Uses the same ranks as TestHighCard, so one evaluation must yield both the ONE_PAIR of fives
    /// and the ace high card.
    /// </summary>
    private void TestOnePair() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.Three, PokerCardRanks.Five, PokerCardRanks.Five, PokerCardRanks.Six, PokerCardRanks.Seven, PokerCardRanks.ACE});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.ONE_PAIR && cardPair.pokerCardRanks.Contains(PokerCardRanks.Five)) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// Three twos and two fives. fullHouseFirstRank must be the rank held three times and
    /// fullHouseSecondRank the pair, as the expected Two then Five show.
    /// </summary>
    private void TestFullHouse() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.Two, PokerCardRanks.Two, PokerCardRanks.Five, PokerCardRanks.Five, PokerCardRanks.Seven, PokerCardRanks.ACE});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.FULLHOUSE && cardPair.fullHouseFirstRank == PokerCardRanks.Two && cardPair.fullHouseSecondRank == PokerCardRanks.Five) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// Twos held three times plus pairs of sevens and fives. The expected second rank is Seven, so
    /// the higher of the two leftover pairs has to fill the full house.
    /// </summary>
    private void TestFullHouseWithTwoFullHousesWillFindHighestFullHousePair() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.Two, PokerCardRanks.Two, PokerCardRanks.Seven, PokerCardRanks.Seven, PokerCardRanks.Five, PokerCardRanks.Five});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.FULLHOUSE && cardPair.fullHouseFirstRank == PokerCardRanks.Two && cardPair.fullHouseSecondRank == PokerCardRanks.Seven) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// Pairs of fives and fours; only the five is checked, so the entry may list the fours too.
    /// </summary>
    private void TestTwoPair() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.Five, PokerCardRanks.Five, PokerCardRanks.Four, PokerCardRanks.Four, PokerCardRanks.Seven, PokerCardRanks.ACE});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.TWO_PAIR && cardPair.pokerCardRanks.Contains(PokerCardRanks.Five)) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// Four twos with six, seven and ace; the entry must list two among its ranks.
    /// </summary>
    private void TestFourOfAKind() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.Two, PokerCardRanks.Two, PokerCardRanks.Two, PokerCardRanks.Six, PokerCardRanks.Seven, PokerCardRanks.ACE});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.FOUR_OF_A_KIND && cardPair.pokerCardRanks.Contains(PokerCardRanks.Two)) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// Three fives among otherwise single ranks; the entry must list five.
    /// </summary>
    private void TestThreeOfAKind() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.Five, PokerCardRanks.Five, PokerCardRanks.Five, PokerCardRanks.Six, PokerCardRanks.Seven, PokerCardRanks.ACE});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.THREE_OF_A_KIND && cardPair.pokerCardRanks.Contains(PokerCardRanks.Five)) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// Ranks two to eight in one suit. A FLUSH whose ranks include Eight is expected, and the same
    /// cards also feed TestStraight and TestStraightFlush.
    /// </summary>
    private void TestFlush() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.Three, PokerCardRanks.Four, PokerCardRanks.Five, PokerCardRanks.Six, PokerCardRanks.Seven, PokerCardRanks.Eight});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.FLUSH && cardPair.pokerCardRanks.Contains(PokerCardRanks.Eight)) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// Spread suits rule out a flush, so the ace-to-six run must come out as a plain STRAIGHT.
    /// highestPokerCardRank must be Six, so the six-high run wins over the five-high ace-low run
    /// inside it.
    /// </summary>
    private void TestStraightWithAceAndTwoThreeFourFiveSix() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanksWithDifferentSuits(new PokerCardRanks[]{PokerCardRanks.ACE, PokerCardRanks.Two, PokerCardRanks.Three, PokerCardRanks.Four, PokerCardRanks.Five, PokerCardRanks.Six, PokerCardRanks.Eight});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.STRAIGHT && cardPair.highestPokerCardRank == PokerCardRanks.Six) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// Ace, two, three, four and five, plus seven and eight. The only run is ace-low, so the
    /// expected top rank is Five, not Ace: the ace counts below two here.
    /// </summary>
    private void TestStraightWithAceAndTwoThreeFourFive() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanksWithDifferentSuits(new PokerCardRanks[]{PokerCardRanks.ACE, PokerCardRanks.Two, PokerCardRanks.Three, PokerCardRanks.Four, PokerCardRanks.Five, PokerCardRanks.Seven, PokerCardRanks.Eight});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.STRAIGHT && cardPair.highestPokerCardRank == PokerCardRanks.Five) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// Same ranks as the plain ace-to-six straight test, but all cards keep one suit, so a
    /// STRAIGHT_FLUSH topped by Six is expected.
    /// </summary>
    private void TestStraightFlushWithAceAndTwoThreeFourFiveSix() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.ACE, PokerCardRanks.Three, PokerCardRanks.Four, PokerCardRanks.Five, PokerCardRanks.Six, PokerCardRanks.Two, PokerCardRanks.Eight});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.STRAIGHT_FLUSH && cardPair.highestPokerCardRank == PokerCardRanks.Six) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// All cards share a suit and the only run is ace to five, so the straight flush must report
    /// Five as its top rank.
    /// </summary>
    private void TestStraightFlushWithAceAndTwoThreeFourFive() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.ACE, PokerCardRanks.Three, PokerCardRanks.Four, PokerCardRanks.Five, PokerCardRanks.Seven, PokerCardRanks.Two, PokerCardRanks.Eight});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.STRAIGHT_FLUSH && cardPair.highestPokerCardRank == PokerCardRanks.Five) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// Ten through ace in one suit, plus a two and a three; the royal flush entry must list the
    /// king.
    /// </summary>
    private void TestRoyalFlush() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.Three, PokerCardRanks.ACE, PokerCardRanks.King, PokerCardRanks.Queen, PokerCardRanks.Jack, PokerCardRanks.Ten});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.ROYAL_FLUSH && cardPair.pokerCardRanks.Contains(PokerCardRanks.King)) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    private void TestRoyalFlushWithoutKingDoesntWork() {
        // Starts true, and any ROYAL_FLUSH entry flips it to false. A nine replaces the king, so
        // ten to ace is broken.
        bool testPassed = true;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.Three, PokerCardRanks.ACE, PokerCardRanks.Nine, PokerCardRanks.Queen, PokerCardRanks.Jack, PokerCardRanks.Ten});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.ROYAL_FLUSH) {
                testPassed = false;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// The cards share the default suit, so the straight up to eight is a straight flush.
    /// </summary>
    private void TestStraightFlush() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.Three, PokerCardRanks.Four, PokerCardRanks.Five, PokerCardRanks.Six, PokerCardRanks.Seven, PokerCardRanks.Eight});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            // Eight tops the run two to eight, the highest five-card straight these cards form.
            if(cardPair.pairType == PairTypes.STRAIGHT_FLUSH && cardPair.pokerCardRanks.Contains(PokerCardRanks.Eight)) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// Same cards as TestStraightFlush with no suit change, so a STRAIGHT entry is expected
    /// alongside the straight flush.
    /// </summary>
    private void TestStraight() {
        bool testPassed = false;
        PokerCard[] pokerCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.Three, PokerCardRanks.Four, PokerCardRanks.Five, PokerCardRanks.Six, PokerCardRanks.Seven, PokerCardRanks.Eight});
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);
        
        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.STRAIGHT && cardPair.pokerCardRanks.Contains(PokerCardRanks.Eight)) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    /// <summary>
    /// Only the two lowest cards get Diamonds. The other five keep the suit a new PokerCard gets,
    /// so at least five cards share one suit and a FLUSH topped by Eight is expected.
    /// </summary>
    private void TestFlushWithDifferentSuits() {
        bool testPassed = false;
        PokerCard[] pokerCards = new PokerCard[7];
        pokerCards[0] = new PokerCard(); pokerCards[0].rank = PokerCardRanks.Two; pokerCards[0].suit = Suits.Diamonds;
        pokerCards[1] = new PokerCard(); pokerCards[1].rank = PokerCardRanks.Three; pokerCards[1].suit = Suits.Diamonds;
        pokerCards[2] = new PokerCard(); pokerCards[2].rank = PokerCardRanks.Four;
        pokerCards[3] = new PokerCard(); pokerCards[3].rank = PokerCardRanks.Five;
        pokerCards[4] = new PokerCard(); pokerCards[4].rank = PokerCardRanks.Six;
        pokerCards[5] = new PokerCard(); pokerCards[5].rank = PokerCardRanks.Seven;
        pokerCards[6] = new PokerCard(); pokerCards[6].rank = PokerCardRanks.Eight;
        List<CardPair> cardPairs = CardPairLogic.GetPairsWithDuplicates(pokerCards);

        foreach(CardPair cardPair in cardPairs) {
            if(cardPair.pairType == PairTypes.FLUSH && cardPair.pokerCardRanks.Contains(PokerCardRanks.Eight)) {
                testPassed = true;
            }     
        }

        Assert.AssertTrue(testPassed);
    }

    void Update() {

    }
}
