/*
 * Ranks hand entries built by CardPairLogic. ChooseBestCardPair reduces one player's entries to
 * the strongest, and DecideWinnerOnDraw breaks a tie between players whose best entries share a
 * type. Tie-breaks compare ranks at list positions, cumulative scores or the full house's three.
 * Several of them fall back to the highest and then the lowest card in hand. Each comparison
 * clears its winner to null when the top value is shared, so null means the tie stands.
 */
using System.Collections.Generic;
using UnityEngine;

public class PokerWinnerDecider  {

    public static CardPair ChooseBestCardPair(List<CardPair> cardPairs) {
        CardPair bestPair = new CardPair();
        // Hand strength is the integer value of PairTypes, so the enum's declaration order decides
        // which type beats which.
        int bestPairTypeInInt = int.MinValue;
        foreach (CardPair cardPair in cardPairs) {
            // For the four low types, a repeat of the current best type replaces it only with a
            // higher highestPokerCardRank; for example, the higher of two ONE_PAIR entries is
            // kept.
            if ((cardPair.pairType == PairTypes.HIGH_CARD && bestPair.pairType == PairTypes.HIGH_CARD) ||
                (cardPair.pairType == PairTypes.ONE_PAIR && bestPair.pairType == PairTypes.ONE_PAIR) ||
                (cardPair.pairType == PairTypes.TWO_PAIR && bestPair.pairType == PairTypes.TWO_PAIR) ||
                (cardPair.pairType == PairTypes.THREE_OF_A_KIND && bestPair.pairType == PairTypes.THREE_OF_A_KIND)) {
                if ((int)cardPair.highestPokerCardRank > (int)bestPair.highestPokerCardRank) {
                    bestPair = cardPair;
                    bestPairTypeInInt = (int)cardPair.pairType;                
                }
            }
            
            // A strictly higher type always takes over; an equal type does not, and an empty list
            // returns the unset CardPair.
            if ((int)cardPair.pairType > bestPairTypeInInt) {
                bestPair = cardPair;
                bestPairTypeInInt = (int)cardPair.pairType;
            }
        }
        return bestPair;
    }

    public static PokerPlayer  DecideWinnerOnDraw(List<PokerPlayer> drawPlayers, PairTypes pairTypeOfDraw) {
        switch (pairTypeOfDraw) {
            case PairTypes.STRAIGHT:
            case PairTypes.FLUSH:
            case PairTypes.STRAIGHT_FLUSH:
                return DecideWinnerCardByCard(drawPlayers, pairTypeOfDraw);

            case PairTypes.HIGH_CARD:
            case PairTypes.ONE_PAIR:   
            case PairTypes.TWO_PAIR:
            case PairTypes.THREE_OF_A_KIND:
            case PairTypes.FOUR_OF_A_KIND:
                // pairTypeOfDraw is a PairTypes, so this calls the score-comparing overload, not
                // the one taking a list index.
                return DecideWinnerByRank(drawPlayers, pairTypeOfDraw);

            case PairTypes.FULLHOUSE:
                return DecideWinnerForFullHouse(drawPlayers);
        }
        // Types not listed above, such as ROYAL_FLUSH, get no winner.
        return null;
    }

  

    private static PokerPlayer DecideWinnerByCumulativeScore(List<PokerPlayer> drawPlayers) {
        // A player takes the lead only with a strictly higher sum, and matching the lead clears
        // it: sums 10, 10, 12 give the 12 player, while 12, 12, 10 give null.
        int highestCumulativeScore = int.MinValue;
        PokerPlayer winnerPlayer = null;
        foreach (PokerPlayer drawPlayer in drawPlayers) {
            int cumulativeScore = 0;
            foreach (PokerCardRanks pokerCardRank in drawPlayer.GetBestPair().pokerCardRanks) {
                cumulativeScore += (int)pokerCardRank;
            }
            if (cumulativeScore > highestCumulativeScore) {
                highestCumulativeScore = cumulativeScore;
                winnerPlayer = drawPlayer;
            } else if (cumulativeScore == highestCumulativeScore) {
                winnerPlayer = null;
            }
        }
        return winnerPlayer;
    }

    /// <summary>
    /// Compares pokerCardRanks from index 4 down to 0 and stops at the first index with a single
    /// top player; a player below the top at an index is out of the later ones and of the cards in
    /// hand. Each best pair needs five ranks.
    /// </summary>
    private static PokerPlayer DecideWinnerCardByCard(List<PokerPlayer> drawPlayers, PairTypes pairTypeOnDraw) {
        int currentCardIndex = 4;
        PokerPlayer winnerPlayer = null;

        for(int i =currentCardIndex; i >-1; i--) {
            // A single top rank at this index ends the comparison.
            winnerPlayer = DecideWinnerByRank(drawPlayers, i);
            if (winnerPlayer) {
                break;
            }
            int cardIndex = i;
            // Keeps only the players whom nobody beats at this index, so a lower player drops out
            // before the next index.
            drawPlayers = drawPlayers.FindAll(drawPlayer => !drawPlayers.Exists(otherPlayer => otherPlayer.GetBestPair().pokerCardRanks[cardIndex] > drawPlayer.GetBestPair().pokerCardRanks[cardIndex]));
        }
        if (!winnerPlayer) {
            winnerPlayer = DecideWinnerBasedOnCardsInHand(drawPlayers, pairTypeOnDraw);
        }
        
        return winnerPlayer;
    }

    private static PokerPlayer DecideWinnerByRank(List<PokerPlayer> drawPlayers, int cardAtIndex) {
        int highestRankInInt = int.MinValue;
        PokerPlayer winnerPlayer = null;
        foreach (PokerPlayer drawPlayer in drawPlayers) {
            // Every player's best pair must have a rank at cardAtIndex.
            if ((int)drawPlayer.GetBestPair().pokerCardRanks[cardAtIndex] > highestRankInInt) {
                highestRankInInt = (int)drawPlayer.GetBestPair().pokerCardRanks[cardAtIndex];
                winnerPlayer = drawPlayer;
            } else if ((int)drawPlayer.GetBestPair().pokerCardRanks[cardAtIndex] == highestRankInInt) {
                winnerPlayer = null;
            }
        }
        return winnerPlayer;
    }
    
    private static PokerPlayer DecideWinnerByRank(List<PokerPlayer> drawPlayers, PairTypes pairTypeOnDraw) {
        int highestCumulativeScore = int.MinValue;
        PokerPlayer winnerPlayer = null;
        foreach (PokerPlayer drawPlayer in drawPlayers) {
            // Of-a-kind scores are rank value times count, and two pair is twice the sum of both
            // ranks, so pairs valued 12 and 8 (40) beat 13 and 6 (38).
            if (drawPlayer.GetBestPair().cumulativeScore > highestCumulativeScore) {
                  highestCumulativeScore = drawPlayer.GetBestPair().cumulativeScore;
                  winnerPlayer = drawPlayer;
            } else if (drawPlayer.GetBestPair().cumulativeScore == highestCumulativeScore) {
                winnerPlayer = null;
            }
        }
        if (!winnerPlayer) {
            // Only the players sharing the top score go on to the cards in hand.
            drawPlayers = drawPlayers.FindAll(drawPlayer => drawPlayer.GetBestPair().cumulativeScore == highestCumulativeScore);
            winnerPlayer = DecideWinnerBasedOnCardsInHand(drawPlayers, pairTypeOnDraw);
        }
        return winnerPlayer;
    }

    private static PokerPlayer DecideWinnerForFullHouse(List<PokerPlayer> drawPlayers) {
        int highestRankInFullHouse = int.MinValue;
        PokerPlayer winnerPlayer = null;
        foreach (PokerPlayer drawPlayer in drawPlayers) {
            // Only the three's rank decides; equal threes give null without looking at the pair's
            // rank.
            if ((int)drawPlayer.GetBestPair().fullHouseFirstRank > highestRankInFullHouse) {
                highestRankInFullHouse = (int)drawPlayer.GetBestPair().fullHouseFirstRank;
                winnerPlayer = drawPlayer;
            } else if ((int)drawPlayer.GetBestPair().fullHouseFirstRank == highestRankInFullHouse) {
                winnerPlayer = null;
            }
        }
        return winnerPlayer;
    }

    private static PokerPlayer DecideWinnerFirstPairRank(List<PokerPlayer> drawPlayers) {
        int highestRankInFullHouse = int.MinValue;
        PokerPlayer winnerPlayer = null;
        foreach (PokerPlayer drawPlayer in drawPlayers) {
            foreach (PokerCardRanks pokerCardRank in drawPlayer.GetBestPair().pokerCardRanks) {
                PokerCardRanks pokerCardRankLocal = pokerCardRank;
                List<PokerCardRanks> aKindFound = drawPlayer.GetBestPair().pokerCardRanks.FindAll(rank => rank == pokerCardRankLocal);
                // Compares a rank that occurs exactly three times in the best pair's rank list, in
                // the same way as the full house helper.
                if (aKindFound.Count == 3) {
                    if ((int)aKindFound[0]> highestRankInFullHouse) {
                        highestRankInFullHouse = (int)aKindFound[0];
                        winnerPlayer = drawPlayer;
                    } else if ((int)aKindFound[0] == highestRankInFullHouse) {
                        winnerPlayer = null;
                    }
                }
            }
        }
        return winnerPlayer;
    }

    private static PokerPlayer DecideWinnerBasedOnCardsInHand(List<PokerPlayer> drawPlayers, PairTypes pairTypeOnDraw) {
        PokerPlayer winnerPlayer = null; 
        int highestRank = int.MinValue;
        foreach (PokerPlayer pokerPlayer in drawPlayers) {
            // A single highest card in hand wins outright.
            if((int)pokerPlayer.GetHighestPokerCardInHand().rank > highestRank) {
                winnerPlayer = pokerPlayer;
                highestRank = (int)pokerPlayer.GetHighestPokerCardInHand().rank;
            } else if ((int)pokerPlayer.GetHighestPokerCardInHand().rank == highestRank) {
                winnerPlayer = null;
            }
        }
        
        // Except for two pair, a tie on the highest card moves on to the lowest card in hand; this
        // pass ranks every given player, not only those tied on the highest card.
        if (!winnerPlayer && (pairTypeOnDraw != PairTypes.TWO_PAIR)) {
            highestRank = int.MinValue;
            foreach (PokerPlayer pokerPlayer in drawPlayers) {
                if ((int)pokerPlayer.GetLowestPokerCardInHand().rank > highestRank) {
                    winnerPlayer = pokerPlayer;
                    highestRank = (int)pokerPlayer.GetLowestPokerCardInHand().rank;
                } else if ((int)pokerPlayer.GetLowestPokerCardInHand().rank == highestRank) {
                    winnerPlayer = null;
                }
            }
        }

        return winnerPlayer;
    }
}
