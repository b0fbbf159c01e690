/*
 * Runs a fixed set of showdown scenarios once, from Unity's Start, to check how PokerManager picks
 * a round winner. Every scenario follows the same sequence: instantiate players from the prefab,
 * give each two hole cards with SetCards, join those two with five shared table cards into a
 * seven-card array, build that array's CardPair list with CardPairLogic.GetPairsWithDuplicates,
 * choose each player's best entry with PokerWinnerDecider.ChooseBestCardPair and store it with
 * SetBestPair, then ask DecideWinningPlayer for the winner and compare it with the expected
 * player. A null expected winner stands for a tie. The only state shared between scenarios is the
 * single PokerManager created in Start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PokerWinnerTest : MonoBehaviour{

    /// <summary>
    /// Prefab cloned for every test player, so it must be assigned before Start runs or the first
    /// Instantiate call fails.
    /// </summary>
    public PokerPlayer pokerPlayerPrefab;
    /// <summary>
    /// One instance serves all seven scenarios, so any state DecideWinningPlayer keeps on it
    /// carries over from one scenario to the next.
    /// </summary>
    private PokerManager pokerManagerMock;

    // Use this for initialization
    private void Start () {
        // The manager must exist before any scenario calls DecideWinningPlayer. Each scenario then
        // builds its own players, and nothing here destroys them, so all the clones stay in the
        // scene.
        pokerManagerMock = new PokerManager ();
        
        TestWhenTwoPairOnTableAndTwoPlayersBothHaveAceAsHighCardThenDraw ();
        TestWhenThreePlayersAndTwoPlayersHaveTwoPairButOneHasOnePairInHandThenThatGuyWins();
        TestWhenBothPlayersHaveSameFlushThenTheWinnerWillWinBasedOnSecondCardInHand ();
        TestWhenBothPlayersHaveSameOnePairThenTheWinnerWillWinBasedOnSecondCardInHand ();
        TestWhenBothPlayersHaveSameHighCardThenTheWinnerWillWinBasedOnSecondCardInHand ();
        TestWhenBothPlayersHaveSameTwoPairThenTheWinnerWillWinBasedOnSecondCardInHand ();
        TestWhenBothPlayersHaveTwoThreeOfAKindsThenTheWinnerWillWinBasedOnBestThreeOfAKind ();
    }

    /// <summary>
    /// The table alone gives every player two pair, nines and sevens, so the fifth card decides.
    /// Players one and three both play an ace (9-9-7-7-A) while player two's best is a jack, so the
    /// top two tie and the expected result is null rather than either ace holder.
    /// </summary>
    private void TestWhenTwoPairOnTableAndTwoPlayersBothHaveAceAsHighCardThenDraw(){
        List<PokerPlayer> players = PokerWinnerTestHelper.CreatePokerPlayers (3, pokerPlayerPrefab);
        PokerCard[] tablePairCards = CardPairTestHelper.CreateCardsWithRanksWithDifferentSuits (
            new PokerCardRanks[]{
                PokerCardRanks.Seven,
                PokerCardRanks.Five,
                PokerCardRanks.Seven,
                PokerCardRanks.Nine,
                PokerCardRanks.Nine
            }
        );
        PokerCard[] player1Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.ACE, PokerCardRanks.Three});

        players [0].SetCards (player1Pair [0], player1Pair [1]);
        PokerCard[] player2Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Jack, PokerCardRanks.Ten});
        players [1].SetCards (player2Pair [0], player2Pair [1]);
        PokerCard[] player3Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.ACE, PokerCardRanks.Eight});
        players [2].SetCards (player3Pair [0], player3Pair [1]);

        // Hole cards come first and the five table cards after them, giving seven cards per
        // player; the same table card objects appear in all three arrays.
        PokerCard[] player1Cards = player1Pair.Concat(tablePairCards).ToArray();
        PokerCard[] player2Cards = player2Pair.Concat(tablePairCards).ToArray();
        PokerCard[] player3cards = player3Pair.Concat(tablePairCards).ToArray();

        List<CardPair> player1Cardpairs = CardPairLogic.GetPairsWithDuplicates (player1Cards);
        List<CardPair> player2CardPairs = CardPairLogic.GetPairsWithDuplicates (player2Cards);
        List<CardPair> player3cardPairs = CardPairLogic.GetPairsWithDuplicates (player3cards);

        // Every player's best pair has to be stored before the winner call, because
        // DecideWinningPlayer receives nothing from these scenarios except the player list.
        players [0].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player1Cardpairs));
        players [1].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player2CardPairs));
        players [2].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player3cardPairs));

        PokerPlayer roundWinner = pokerManagerMock.DecideWinningPlayer (players);
        Assert.AssertEquals (null, roundWinner);
    }

    /// <summary>
    /// The table is five, six, six, two, nine. Player one's pocket threes make sixes and threes,
    /// while players two and three each pair the table two for sixes and twos. All three have two
    /// pair with sixes on top, and player one's threes beat the others' twos as the second pair, so
    /// player one wins outright.
    /// </summary>
    private void TestWhenThreePlayersAndTwoPlayersHaveTwoPairButOneHasOnePairInHandThenThatGuyWins(){
        List<PokerPlayer> players = PokerWinnerTestHelper.CreatePokerPlayers (3, pokerPlayerPrefab);
        PokerPlayer player1 = players [0];

        PokerCard[] tablePairCards = CardPairTestHelper.CreateCardsWithRanksWithDifferentSuits(new PokerCardRanks[]{
            PokerCardRanks.Five,
            PokerCardRanks.Six,
            PokerCardRanks.Six,
            PokerCardRanks.Two,
            PokerCardRanks.Nine
        });

        PokerCard[] player1Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Three, PokerCardRanks.Three});
        players [0].SetCards (player1Pair [0], player1Pair [1]);
        PokerCard[] player2Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Ten, PokerCardRanks.Two});
        players [1].SetCards (player2Pair [0], player2Pair [1]);
        PokerCard[] player3Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.Eight});
        players [2].SetCards (player3Pair [0], player3Pair [1]);

        PokerCard[] player1Cards = player1Pair.Concat (tablePairCards).ToArray();
        PokerCard[] player2Cards = player2Pair.Concat (tablePairCards).ToArray();
        PokerCard[] player3cards = player3Pair.Concat (tablePairCards).ToArray();

        List<CardPair> player1Cardpairs = CardPairLogic.GetPairsWithDuplicates (player1Cards);
        List<CardPair> player2CardPairs = CardPairLogic.GetPairsWithDuplicates (player2Cards);
        List<CardPair> player3cardPairs = CardPairLogic.GetPairsWithDuplicates (player3cards);

        players [0].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player1Cardpairs));
        players [1].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player2CardPairs));
        players [2].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player3cardPairs));

        PokerPlayer roundWinner = pokerManagerMock.DecideWinningPlayer (players);
        Assert.AssertEquals (player1, roundWinner);
    }  

    /// <summary>
    /// The ranks match the one-pair scenario below card for card. The only difference is that this
    /// table is built with CreateCardsWithRanks, the helper also used for the hole cards, instead
    /// of the different-suits helper. Both players pair the table two, and player one's ace
    /// outranks player two's king, so player one is expected to win in this setup too.
    /// </summary>
    private void TestWhenBothPlayersHaveSameFlushThenTheWinnerWillWinBasedOnSecondCardInHand(){
        List<PokerPlayer> players = PokerWinnerTestHelper.CreatePokerPlayers (2, pokerPlayerPrefab);
        PokerPlayer player1 = players [0];

        PokerCard[] tablePairCards = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{
            PokerCardRanks.Two,
            PokerCardRanks.Three,
            PokerCardRanks.Five,
            PokerCardRanks.Seven,
            PokerCardRanks.Nine
        });

        PokerCard[] player1Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.ACE});
        players [0].SetCards (player1Pair [0], player1Pair [1]);
        PokerCard[] player2Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.King});
        players [1].SetCards (player2Pair [0], player2Pair [1]);

        PokerCard[] player1Cards = player1Pair.Concat (tablePairCards).ToArray();
        PokerCard[] player2Cards = player2Pair.Concat (tablePairCards).ToArray();

        List<CardPair> player1Cardpairs = CardPairLogic.GetPairsWithDuplicates (player1Cards);
        List<CardPair> player2CardPairs = CardPairLogic.GetPairsWithDuplicates (player2Cards);

        players [0].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player1Cardpairs));
        players [1].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player2CardPairs));

        PokerPlayer roundWinner = pokerManagerMock.DecideWinningPlayer (players);
        Assert.AssertEquals (player1, roundWinner);
    }

    /// <summary>
    /// Both players pair the table two, and the table's nine, seven, five and three are shared. The
    /// side card therefore comes down to player one's ace against player two's king, so player one
    /// wins.
    /// </summary>
    private void TestWhenBothPlayersHaveSameOnePairThenTheWinnerWillWinBasedOnSecondCardInHand(){
        List<PokerPlayer> players = PokerWinnerTestHelper.CreatePokerPlayers (2, pokerPlayerPrefab);
        PokerPlayer player1 = players [0];

        PokerCard[] tablePairCards = CardPairTestHelper.CreateCardsWithRanksWithDifferentSuits (
            new PokerCardRanks[]{
                PokerCardRanks.Two,
                PokerCardRanks.Three,
                PokerCardRanks.Five,
                PokerCardRanks.Seven,
                PokerCardRanks.Nine
            }
        );

        PokerCard[] player1Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.ACE});
        players [0].SetCards (player1Pair [0], player1Pair [1]);
        PokerCard[] player2Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.King});
        players [1].SetCards (player2Pair [0], player2Pair [1]);

        PokerCard[] player1Cards = player1Pair.Concat (tablePairCards).ToArray();
        PokerCard[] player2Cards = player2Pair.Concat (tablePairCards).ToArray();

        List<CardPair> player1Cardpairs = CardPairLogic.GetPairsWithDuplicates (player1Cards);
        List<CardPair> player2CardPairs = CardPairLogic.GetPairsWithDuplicates (player2Cards);

        players [0].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player1Cardpairs));
        players [1].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player2CardPairs));

        PokerPlayer roundWinner = pokerManagerMock.DecideWinningPlayer (players);
        Assert.AssertEquals (player1, roundWinner);     
    }

    /// <summary>
    /// The table holds three twos, a three and a five, so each pocket pair makes a second three of a
    /// kind; the higher three counts as the three, and fives full of twos beat threes full of twos,
    /// so the second player wins.
    /// </summary>
    private void TestWhenBothPlayersHaveTwoThreeOfAKindsThenTheWinnerWillWinBasedOnBestThreeOfAKind(){
        List<PokerPlayer> players = PokerWinnerTestHelper.CreatePokerPlayers (2, pokerPlayerPrefab);
        PokerPlayer player2 = players [1];

        PokerCard[] tablePairCards = CardPairTestHelper.CreateCardsWithRanksWithDifferentSuits (new PokerCardRanks[]{
            PokerCardRanks.Two,
            PokerCardRanks.Two,
            PokerCardRanks.Two,
            PokerCardRanks.Three,
            PokerCardRanks.Five
        });

        PokerCard[] player1Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Three, PokerCardRanks.Three});
        players [0].SetCards (player1Pair [0], player1Pair [1]);
        PokerCard[] player2Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Five, PokerCardRanks.Five});
        players [1].SetCards (player2Pair [0], player2Pair [1]);

        PokerCard[] player1Cards = player1Pair.Concat (tablePairCards).ToArray();
        PokerCard[] player2Cards = player2Pair.Concat (tablePairCards).ToArray();

        // This is the only scenario whose seven-card hands each hold two sets of three, so the
        // best-pair choice has to rank the higher three above the lower one.
        List<CardPair> player1Cardpairs = CardPairLogic.GetPairsWithDuplicates (player1Cards);
        List<CardPair> player2CardPairs = CardPairLogic.GetPairsWithDuplicates (player2Cards);

        players [0].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player1Cardpairs));
        players [1].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player2CardPairs));

        PokerPlayer roundWinner = pokerManagerMock.DecideWinningPlayer (players);
        Assert.AssertEquals (player2, roundWinner);     
    }

    /// <summary>
    /// The table's pair of threes, plus each player's two matched with the table two, gives both
    /// players threes and twos. The fifth card is then player one's ace against player two's king,
    /// so player one wins.
    /// </summary>
    private void TestWhenBothPlayersHaveSameTwoPairThenTheWinnerWillWinBasedOnSecondCardInHand(){
        List<PokerPlayer> players = PokerWinnerTestHelper.CreatePokerPlayers (2, pokerPlayerPrefab);
        PokerPlayer player1 = players [0];

        PokerCard[] tablePairCards = CardPairTestHelper.CreateCardsWithRanksWithDifferentSuits(new PokerCardRanks[]{
            PokerCardRanks.Two,
            PokerCardRanks.Three,
            PokerCardRanks.Three,
            PokerCardRanks.Seven,
            PokerCardRanks.Nine
        });

        PokerCard[] player1Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.ACE});
        players [0].SetCards (player1Pair [0], player1Pair [1]);
        PokerCard[] player2Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.Two, PokerCardRanks.King});
        players [1].SetCards (player2Pair [0], player2Pair [1]);

        PokerCard[] player1Cards = player1Pair.Concat (tablePairCards).ToArray();
        PokerCard[] player2Cards = player2Pair.Concat (tablePairCards).ToArray();

        List<CardPair> player1Cardpairs = CardPairLogic.GetPairsWithDuplicates (player1Cards);
        List<CardPair> player2CardPairs = CardPairLogic.GetPairsWithDuplicates (player2Cards);

        players [0].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player1Cardpairs));
        players [1].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player2CardPairs));

        PokerPlayer roundWinner = pokerManagerMock.DecideWinningPlayer (players);
        Assert.AssertEquals (player1, roundWinner);     
    }

    /// <summary>
    /// Neither player makes a pair and both hold an ace, so the next card decides: player one's
    /// king beats player two's queen, and the table's nine is below both. Player one's ace is
    /// listed second and player two's first, so the expected result also shows that hole-card order
    /// should not matter.
    /// </summary>
    private void TestWhenBothPlayersHaveSameHighCardThenTheWinnerWillWinBasedOnSecondCardInHand(){
        List<PokerPlayer> players = PokerWinnerTestHelper.CreatePokerPlayers (2, pokerPlayerPrefab);
        PokerPlayer player1 = players [0];

        PokerCard[] tablePairCards = CardPairTestHelper.CreateCardsWithRanksWithDifferentSuits (
            new PokerCardRanks[]{
                PokerCardRanks.Two,
                PokerCardRanks.Three,
                PokerCardRanks.Five,
                PokerCardRanks.Seven,
                PokerCardRanks.Nine
            }
        );

        PokerCard[] player1Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.King, PokerCardRanks.ACE});
        players [0].SetCards (player1Pair [0], player1Pair [1]);
        PokerCard[] player2Pair = CardPairTestHelper.CreateCardsWithRanks(new PokerCardRanks[]{PokerCardRanks.ACE, PokerCardRanks.Queen});
        players [1].SetCards (player2Pair [0], player2Pair [1]);

        PokerCard[] player1Cards = player1Pair.Concat (tablePairCards).ToArray();
        PokerCard[] player2Cards = player2Pair.Concat (tablePairCards).ToArray();

        List<CardPair> player1Cardpairs = CardPairLogic.GetPairsWithDuplicates (player1Cards);
        List<CardPair> player2CardPairs = CardPairLogic.GetPairsWithDuplicates (player2Cards);

        players [0].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player1Cardpairs));
        players [1].SetBestPair (PokerWinnerDecider.ChooseBestCardPair (player2CardPairs));

        PokerPlayer roundWinner = pokerManagerMock.DecideWinningPlayer (players);
        Assert.AssertEquals (player1, roundWinner);     
    }
}
