/*
 * Plays the poker table through the test engine and checks hands, chips and money. Table tests
 * build seats with Scenes.PokerTable. PlayHand then steps frames, and whenever the human's menu is
 * open it lets a chooser press a button through Choose. Choose finds the highlighted button by its
 * yellow label and taps down to the wanted one. Scoring and payout tests skip the menu and call
 * ChooseBestCardPair, DecideWinningPlayer, MoveAllMoney and OnGameDone on hand-built cards and
 * bets. Tests whose outcome depends on the deal fix UnityEngine.Random's seed before building the
 * table.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class PokerTests : SceneTest
{
	[Fact]
	public void TheThreeInSceneSelfChecksReportEveryCheckPassed()
	{
		// This player, starting with 200000, is the one the chips fill-up self-check is given.
		PokerPlayer player = Scenes.PokerPlayer("PokerPlayer", null, null, true);
		player.startMoneyAmount = 200000;
		player.gameObject.SetActive(true);
		// A second player is made into a prefab and handed to the winner self-check as its player
		// prefab.
		PokerPlayer prefab = Engine.Prefab(Scenes.PokerPlayer("PokerPlayerPrefab", null, null, true));
		new GameObject("CardPairLogicTest").AddComponent<CardPairLogicTest>();
		new GameObject("PokerWinnerTest").AddComponent<PokerWinnerTest>().pokerPlayerPrefab = prefab;
		new GameObject("PokerPlayerChipsFillupTest").AddComponent<PokerPlayerChipsFillupTest>().usedPokerPlayer = player;
		// Two steps let the three self-checks run. The test fails if any logged line holds "Assert
		// failed", and it needs a line reporting a pair win.
		Engine.Step(2);
		Assert.DoesNotContain(logs, line => line.Contains("Assert failed"));
		Assert.Contains(logs, line => line.Contains("won with the pair"));
	}

	/// <summary>
	/// The human is the first seat in order that is not AI, and its action decider owns the menu
	/// these tests drive.
	/// </summary>
	private static PokerPlayerActionDecider Human(PokerManager manager) { return manager.pokerPlayersOrdered.First(p => !p.isAI).GetComponent<PokerPlayerActionDecider>(); }

	/// <summary>
	/// A hand counts as done once the another-round button's text reads "Play again".
	/// </summary>
	private static bool HandDone(PokerManager manager) { return manager.anotherRoundButton.actionText.text == "Play again"; }

	/// <summary>Runs the hand, choosing for the human through the menu each time it opens, until the hand is done.</summary>
	private static void PlayHand(PokerManager manager, System.Action<PokerPlayerActionDecider> choose)
	{
		// The cap of 60 * 120 = 7200 steps ends a hand that never finishes, and callers then
		// assert HandDone.
		for (int frame = 0; frame < 60 * 120 && !HandDone(manager); frame++)
		{
			Engine.Step();
			if (Human(manager).pokerMenu.gameObject.activeSelf)
			{
				// The choice goes in one step after the menu is first seen open, and Human is
				// looked up again rather than kept.
				Engine.Step();
				choose(Human(manager));
			}
		}
	}

	/// <summary>Moves the menu's selection down to the button at index, then presses it, after raising the amount.</summary>
	private static void Choose(PokerPlayerActionDecider human, int index, int raiseSteps = 0)
	{
		List<MenuButton> buttons = human.pokerMenu.menuButtons;
		int selected = buttons.FindIndex(b => b.GetComponentInChildren<TextMesh>().color == Color.yellow);
		// Downward taps wrap round the list. With 3 buttons, the selection at 2 and the wanted
		// index 1, (1 - 2 + 3) % 3 = 2 taps.
		for (int i = 0; i < (index - selected + buttons.Count) % buttons.Count; i++) Tap("Vertical=-1");
		for (int i = 0; i < raiseSteps; i++)
		{
			// Each raise step holds right for 0.35 s of engine time. Four steps lift the amount
			// above the big blind of 10, and 200 steps reach the top.
			Engine.Press("Horizontal=1");
			Engine.Run(0.35f);
		}
		Tap("menu_select");
	}

	/// <summary>
	/// Sums each seat's GetTotalMoneyAmount. Chips still bet on the table are not in it: with 995
	/// bet from 1000, it reads 5.
	/// </summary>
	private static int Money(PokerManager manager) { return manager.pokerPlayersOrdered.Sum(p => p.GetTotalMoneyAmount()); }

	[Fact]
	public void AHandRunsItsFourRoundsToAShowdownThatPaysThePotThenPlayAgainDealsANewHand()
	{
		// Seed 2 fixes the deal that this test's showdown checks depend on.
		UnityEngine.Random.seed = 2;
		PokerManager manager = Scenes.PokerTable("Doc", "Kid");
		// After one step the blinds of 5 and 10 are posted and each seat holds two cards.
		Engine.Step();
		List<int> bets = manager.pokerPlayersOrdered.Select(p => p.GetChipsValue()).ToList();
		Assert.Contains(5, bets);
		Assert.Contains(10, bets);
		Assert.All(manager.pokerPlayersOrdered, p => Assert.Equal(2, p.GetPokerCards().Count));

		bool raised = false;
		PlayHand(manager, human =>
		{
			// The human raises once, the first time the check/call button offers a call, and
			// presses button 0 on every other turn.
			if (!raised && human.checkCallButton.pokerAction == PokerActions.CALL)
			{
				raised = true;
				Choose(human, 1, 4);
				Assert.True(human.betRaiseButton.GetCurrentRaiseAmount() > 10);
				// The raise amount must equal the chips of the first seat in order.
				Assert.Equal(human.betRaiseButton.GetCurrentRaiseAmount(), manager.pokerPlayersOrdered[0].GetChipsValue());
			}
			else Choose(human, 0);
		});

		Assert.True(HandDone(manager));
		Assert.True(raised);
		// Leaving preflop out, the logs must hold exactly the flop, turn and river starts, in that
		// order, so no round is skipped or repeated.
		Assert.Equal(new[] { "flop-start", "turn-start", "river-start" }, logs.Where(l => l.EndsWith("-start") && l != "preflop-start"));
		Assert.Contains(logs, l => l.StartsWith("best pair"));
		Engine.Run(1.5f);
		bool draw = manager.transform.Find("Draw").gameObject.activeSelf;
		Assert.True(draw || manager.pokerPlayersOrdered.Count(p => p.transform.Find("Winner").gameObject.activeSelf) == 1);
		// Three seats of 1000 make 3000, and the range lets the total fall up to 2 short but never
		// rise.
		Assert.InRange(Money(manager), 3000 - 2, 3000);

		// On a finished hand a Shoot tap deals again: the hand is no longer done, the round is
		// back to preflop and a blind of 5 is posted.
		Tap("Shoot");
		Assert.False(HandDone(manager));
		Assert.Equal(PokerRoundType.PREFLOP, manager.currentRoundType);
		Assert.Contains(5, manager.pokerPlayersOrdered.Select(p => p.GetChipsValue()));
	}

	/// <summary>Cards written as rank and suit, "Ah 9c".</summary>
	private static PokerCard[] Cards(string cards)
	{
		// Ranks map by position plus 2 and suits by position, so "Ah" becomes rank 12 + 2 = 14 and
		// suit 2.
		return cards.Split(' ').Select(card => new PokerCard { rank = (PokerCardRanks)("23456789TJQKA".IndexOf(card[0]) + 2), suit = (Suits)"cdhs".IndexOf(card[1]) }).ToArray();
	}

	private static CardPair Best(string cards) { return PokerWinnerDecider.ChooseBestCardPair(CardPairLogic.GetPairsWithDuplicates(Cards(cards))); }

	[Fact]
	public void HandsAreScoredFromTheirSevenCardsAndATieIsBrokenOnlyAmongThePlayersSharingTheTopScore()
	{
		// These cards also make A-2-3-4-5 with the clubs, so the flush must beat that straight.
		Assert.Equal(PairTypes.FLUSH, Best("2h 5h 9h Ah Kh 3c 4c").pairType);
		// The ace plays low here: 2-3-4-5 of hearts with Ah is a straight flush.
		Assert.Equal(PairTypes.STRAIGHT_FLUSH, Best("2h 5h 3h Ah 4h Kc Qc").pairType);
		CardPair fullHouse = Best("7h 7d 7c 9h 9d 9s Kc");
		// With two triples, the nines fill the first rank and the sevens the second.
		Assert.Equal((PairTypes.FULLHOUSE, PokerCardRanks.Nine, PokerCardRanks.Seven), (fullHouse.pairType, fullHouse.fullHouseFirstRank, fullHouse.fullHouseSecondRank));

		List<PokerPlayer> players = PokerWinnerTestHelper.CreatePokerPlayers(3, Engine.Prefab(Scenes.PokerPlayer("PokerPlayerPrefab", null, null, true)));
		PokerPlayer Showdown(string table, params string[] hands)
		{
			for (int i = 0; i < players.Count; i++)
			{
				PokerCard[] hand = Cards(hands[i]);
				players[i].SetCards(hand[0], hand[1]);
				// Each best hand is scored from the two hole cards plus the five table cards,
				// seven in all.
				players[i].SetBestPair(Best(hands[i] + " " + table));
			}
			// DecideWinningPlayer is called on a PokerManager created with new, outside any scene.
			return new PokerManager().DecideWinningPlayer(players);
		}
		// Two pairs of nines against a pair of fives with an ace, then two straights to nine against one to eight with an ace.
		Assert.Same(players[0], Showdown("9s 5d 7h Jc 3d", "9h Kc", "9d Qc", "Ac 5c"));
		Assert.Same(players[0], Showdown("5h 6d 7c 8s Kd", "9h Qc", "9d Jc", "4h Ac"));
	}

	[Fact]
	public void AFoldLeavingOnePlayerGivesHimThePotAtOnce()
	{
		PokerManager manager = Scenes.PokerTable("Doc");
		PlayHand(manager, human => Choose(human, 2));
		PokerPlayer doc = manager.pokerPlayersOrdered[1];
		Assert.True(HandDone(manager));
		Assert.Equal(2000, Money(manager));
		// Doc, in seat 1, ends 5 up, the amount of the human's small blind, and the total of 2000
		// is unchanged.
		Assert.Equal(1005, doc.GetTotalMoneyAmount());
	}

	[Fact]
	public void AnAllInWinnerTakesUpToHisAllInFromEachPlayerInTheRound()
	{
		PokerManager manager = Scenes.PokerTable("Doc");
		Engine.Step();
		PokerPlayer you = manager.pokerPlayersOrdered[0], doc = manager.pokerPlayersOrdered[1];
		PokerRoundManager round = manager.GetComponentInChildren<PokerRoundManager>();
		you.FillUpBetAmountTo(1000);
		doc.FillUpBetAmountTo(40);
		round.MoveAllMoney();
		round.OnGameDone(you);
		// The human has 1000 in and Doc 40. The human takes back his 1000 plus Doc's 40, and Doc
		// keeps 960.
		Assert.Equal((1040, 960), (you.GetTotalMoneyAmount(), doc.GetTotalMoneyAmount()));
	}

	[Fact]
	public void TheRaiseButtonsTopPutsTheBigBlindAllInAndHisWinTakesHisSidePot()
	{
		UnityEngine.Random.seed = 13;
		PokerManager manager = Scenes.PokerTable("Doc");
		bool wentAllIn = false;
		PlayHand(manager, human =>
		{
			if (!wentAllIn)
			{
				wentAllIn = true;
				Choose(human, 1, 200);
				// After 200 steps the amount stops at 990, which with the 10 already bet is all
				// 1000, and the human is marked as going all in.
				Assert.Equal(990, human.betRaiseButton.GetCurrentRaiseAmount());
				Assert.True(human.GetComponent<PokerPlayer>().GetRoundInfo().IsGoingAllIn());
			}
			else Choose(human, 0);
		});
		Assert.True(HandDone(manager));
		Assert.Equal((1035, 965), (manager.pokerPlayersOrdered[0].GetTotalMoneyAmount(), manager.pokerPlayersOrdered[1].GetTotalMoneyAmount()));
	}

	[Fact]
	public void ABetAboveTheMoneyLeftPaysOnlyTheGapWhileTheGapCanBePaid()
	{
		PokerManager manager = Scenes.PokerTable("Doc");
		Engine.Step();
		PokerPlayer doc = manager.pokerPlayersOrdered[1];
		doc.FillUpBetAmountTo(995);
		// 995 bet from 1000 leaves 5 in hand, and because that gap could be paid, Doc is not all
		// in.
		Assert.Equal((995, 5, false), (doc.GetChipsValue(), doc.GetTotalMoneyAmount(), doc.GetRoundInfo().IsGoingAllIn()));
	}

	[Fact]
	public void AfterAFoldThePlayerAfterTheFolderActsNext()
	{
		UnityEngine.Random.seed = 1;
		PokerManager manager = Scenes.PokerTable("Doc", "Kid");
		// Swapping the first two seats puts the human's fold directly before Kid in turn order.
		manager.pokerPlayersOrdered.Reverse(0, 2);
		PlayHand(manager, human => Choose(human, 2));
		int fold = logs.IndexOf("FOLD");
		// The log line after "FOLD" must name Kid, the next player to act.
		Assert.StartsWith("Kid ", logs[fold + 1]);
	}
}
