/*
 * Drives a poker hand through PREFLOP, FLOP, TURN and RIVER. OnRoundStarted sets up each stage and
 * hands betting to PokerRoundManager. OnRoundFinished advances currentRoundType and starts the
 * next stage; after RIVER it reveals AI hands, scores each player's best pair and picks a winner.
 * When a hand ends, Update waits for a button press to call RestartGame, which drops broke players
 * and starts over at PREFLOP.
 */
using UnityEngine;
using System.Collections.Generic;

public class PokerManager : MonoBehaviour {

    public float cardsOnTableOffset = 4f;
    public PressActionDisplay anotherRoundButton;
    public PressActionDisplay quitButton;
    public Transform cardsOnTablePosition;
	/// <summary>
	/// Seat order passed to PokerRoundManager.ResetRound; players with no money left are removed
	/// from it between hands.
	/// </summary>
	public List<PokerPlayer> pokerPlayersOrdered;

    private List<PokerCard> cardsOnTable;
    private PokerDeck pokerDeck;
    /// <summary>
    /// Running x offset for the next table card. It is set to 0 at PREFLOP and raised by
    /// cardsOnTableOffset for each card.
    /// </summary>
    private float currentCardOnTableOffset = 0;
    private Transform drawText;
	public PokerRoundType currentRoundType;
    private PokerRoundManager pokerRoundManager;
    /// <summary>
    /// True only while the end-of-hand buttons are shown; Update ignores input otherwise.
    /// </summary>
    private bool isRoundDone = false;

	// Use this for initialization
	void Start () {
		pokerRoundManager = GetComponentInChildren<PokerRoundManager> ();
		pokerRoundManager.AddEventListener (gameObject);
		drawText = transform.Find ("Draw");
		StartPokerGame ();
	}

	private void StartPokerGame() {
		Logger.Log ("=========== NEW ROUND =============");
		drawText.active = false;
        OnRoundStarted();
	}

    private void OnRoundStarted() {
        switch (currentRoundType) {
			case PokerRoundType.PREFLOP:
				Logger.Log("preflop-start");
				// Each new hand gets a fresh deck and an empty table list. The round's players are
				// reset before PassOutCards deals to GetPlayersInRound.
				pokerDeck = GetComponentInChildren<PokerDeck>();
				currentCardOnTableOffset = 0;
				cardsOnTable = new List<PokerCard>();
				pokerDeck.GenerateDeck ();
				pokerDeck.Shuffle ();
				pokerRoundManager.ResetRound (pokerPlayersOrdered);
				PassOutCards ();
				pokerRoundManager.OnPreFlopRound ();
				break;
			case PokerRoundType.FLOP:
				Logger.Log("flop-start");
				// Each later stage first calls MoveAllMoney, then deals 3, 1 and 1 table cards, so
				// the board holds five cards by the river.
				pokerRoundManager.MoveAllMoney ();
				PlaceCardsOnTable (3);
				pokerRoundManager.OnFlopRound();
				break;
			case PokerRoundType.TURN:
				Logger.Log("turn-start");
				pokerRoundManager.MoveAllMoney ();
				PlaceCardsOnTable (1);
				pokerRoundManager.OnTurnRound();
				break;
			case PokerRoundType.RIVER:
				Logger.Log("river-start");
				pokerRoundManager.MoveAllMoney ();
				PlaceCardsOnTable (1);
				pokerRoundManager.OnRiverRound();
				break;
        }
    }

	public void OnWinnerFoundAfterFold(PokerPlayer winner) {
		// A hand won because everyone else folded skips the showdown: no cards are revealed and no
		// pairs are scored.
		pokerRoundManager.MoveAllMoney ();
		pokerRoundManager.OnGameDone (winner);
		OnRoundDone ();
	}

    private void OnRoundDone() {
        isRoundDone = true;
		anotherRoundButton.Show ("Play again");
		quitButton.Show ("Quit");
    }

	public void Update() {
		if (isRoundDone) {
			if (Input.GetButtonDown ("Shoot")) {
				// The flag is cleared first, so no further press acts until the next hand ends.
				// SpecialItem only logs and clears the flag.
				this.isRoundDone = false;
				RestartGame ();
			}
			if (Input.GetButtonDown ("SpecialItem")) {
				isRoundDone = false;
				Logger.Log ("quitting!");
			}
		}
	}

	public void OnRoundFinished() {
		switch (currentRoundType) {
			case PokerRoundType.PREFLOP:
				currentRoundType = PokerRoundType.FLOP;
				OnRoundStarted ();
				break;
			case PokerRoundType.FLOP:
				currentRoundType = PokerRoundType.TURN;
				OnRoundStarted ();
				break;
			case PokerRoundType.TURN:
				currentRoundType = PokerRoundType.RIVER;
				OnRoundStarted ();
				break;
			case PokerRoundType.RIVER:
				pokerRoundManager.MoveAllMoney ();
				
				// AI hands were not flipped when dealt, so they are turned here for the showdown.
				pokerRoundManager.GetPlayersInRound().ForEach (delegate(PokerPlayer player) {
					if(player.isAI) {
						player.GetPokerCards().ForEach (delegate(PokerCard card) {
							card.Flip();
						});
					}
				});

				// Must run before DecideWinningPlayer, which reads each player's best pair.
				GetPairInfo ();
				PokerPlayer winningPokerPlayer = DecideWinningPlayer (pokerRoundManager.GetPlayersInRound());
			
				pokerRoundManager.OnGameDone (winningPokerPlayer);
				OnRoundDone ();
				break;
		}
	}

	private void RestartGame() {
		quitButton.Hide ();
		anotherRoundButton.Hide ();
		currentRoundType = PokerRoundType.PREFLOP;
		PokerRoundManager.highestPokerChipValueOnTable = 0;
		cardsOnTable.ForEach (delegate(PokerCard cardOnTable) {
			Destroy(cardOnTable.gameObject);
		});

		// Walks by index and steps back after RemoveAt, so the player moved into slot i is not
		// skipped. A player with 0 or less is deactivated and removed.
		for (int i = 0; i < pokerPlayersOrdered.Count; i++) {
			PokerPlayer pokerPlayer = pokerPlayersOrdered [i];
			if (pokerPlayer.GetTotalMoneyAmount () <= 0) {
				Logger.Log ("PokerPlayer : " + pokerPlayer.GetNameOutput ().text + " is  broke..");
				pokerPlayer.active = false;
				pokerPlayersOrdered.RemoveAt (i);
				i--;
			}
		}

		pokerRoundManager.ResetRound (pokerPlayersOrdered);
		cardsOnTable = new List<PokerCard>();
		pokerDeck.ResetDeck();
		StartPokerGame ();
	}

    private void GetPairInfo() {
        foreach (PokerPlayer pokerPlayer in pokerRoundManager.GetPlayersInRound()) {
			Logger.Log ("Showing Pair info for : " + pokerPlayer);
            // Each player is judged on the table cards plus their own two.
            List<PokerCard> cardsToEvaluate = new List<PokerCard>(cardsOnTable);
            cardsToEvaluate.AddRange(pokerPlayer.GetPokerCards());
            List<CardPair> pairs = CardPairLogic.GetPairsWithDuplicates(cardsToEvaluate.ToArray()); 
            foreach (CardPair cardPair in pairs) {
				if (cardPair.pairType != PairTypes.HIGH_CARD) {
					Logger.Log ("[PAIR found]" + cardPair.pairType + " [highest card] " + cardPair.highestPokerCardRank);
				}
            }
            pokerPlayer.SetBestPair(PokerWinnerDecider.ChooseBestCardPair(pairs));
			Logger.Log("best pair = " + pokerPlayer.GetBestPair().pairType);
        }
    }
  


	/// <summary>
	/// Compares the integer value of each best pair's type. With types worth 2, 5 and 5 in that
	/// order, the first player leads, the second takes the lead and clears the draw flag, and the
	/// third ties and sets it, so both 5 players go to DecideWinnerOnDraw. A later higher type
	/// clears an earlier tie. Returns null and shows the draw text when there is no single winner,
	/// including for an empty list.
	/// </summary>
	public PokerPlayer DecideWinningPlayer(List<PokerPlayer> pokerPlayers) {
		PokerPlayer winningPokerPlayer = null;
		int highestPairScore = int.MinValue;
		PairTypes highestPairType = PairTypes.HIGH_CARD;
		bool possibleDraw = false;
		foreach (PokerPlayer pokerPlayer in pokerPlayers) {
			if ((int)pokerPlayer.GetBestPair ().pairType > highestPairScore) {
				highestPairType = pokerPlayer.GetBestPair ().pairType;
				highestPairScore = (int)highestPairType;
				winningPokerPlayer = pokerPlayer;
				possibleDraw = false;
			} else if ((int)pokerPlayer.GetBestPair ().pairType == highestPairScore) {
				possibleDraw = true;
			}
		}

		if (possibleDraw) {
			Logger.Log ("possibly a draw...");
			List<PokerPlayer> drawPokerPlayers = pokerPlayers.FindAll (pokerPlayer => (int)pokerPlayer.GetBestPair ().pairType == highestPairScore);
			winningPokerPlayer = PokerWinnerDecider.DecideWinnerOnDraw (drawPokerPlayers, highestPairType);
			// Unity's object-to-bool test, so a null result means the tie stands.
			if (winningPokerPlayer) {
				OnWinnerFound (winningPokerPlayer);
				return winningPokerPlayer;
			}
			OnDraw ();
			return null;
		}
		if (winningPokerPlayer) {
			OnWinnerFound (winningPokerPlayer);
			return winningPokerPlayer;
		}
		else {
			OnDraw();
			return null;
		}
	}

	private void OnDraw() {
		if (drawText) {
			drawText.active = true;
		}
	}

	private void OnWinnerFound(PokerPlayer pokerPlayer) {
		pokerPlayer.OnWon ();
		Logger.Log (pokerPlayer + " won with the pair : " + pokerPlayer.GetBestPair ().pairType);
	}

	private void PlaceCardsOnTable(int amount) {
		PokerCard[] cards = pokerDeck.DrawCards (amount);
		for (int i = 0; i < cards.Length; i++) {
			// Unparented so the tween moves the card in world space. With the default offset of 4,
			// the flop lands at x+0, x+4 and x+8, the turn at x+12 and the river at x+16.
			cards [i].transform.parent = null;
			iTween.MoveTo (cards[i].gameObject, new ITweenBuilder().SetPosition(cardsOnTablePosition.position + new Vector3(currentCardOnTableOffset,0,0)).SetTime(1f).Build());
			currentCardOnTableOffset += cardsOnTableOffset;
			cards [i].Flip ();
			cardsOnTable.Add (cards [i]);
		}
	}

	private void PassOutCards() {
		foreach (PokerPlayer pokerPlayer in pokerRoundManager.GetPlayersInRound()) {
			PokerCard[] cards = pokerDeck.DrawCards (2);
			// Each card is parented to the player's slot and tweened to local zero, so it ends on
			// the slot.
			cards [0].transform.parent = pokerPlayer.GetCardPositions () [0];
			iTween.MoveTo (cards [0].gameObject, new ITweenBuilder ().SetLocal(true).SetPosition (Vector3.zero).SetTime (1f).Build ());
			cards [1].transform.parent = pokerPlayer.GetCardPositions () [1];
			iTween.MoveTo (cards [1].gameObject, new ITweenBuilder ().SetLocal(true).SetPosition (Vector3.zero).SetTime (1f).Build ());
			pokerPlayer.SetCards (cards [0], cards [1]);
			// Only the human's cards are turned; AI cards keep the deck's rotation until the river
			// reveal.
			if (!pokerPlayer.isAI) {
				cards [0].Flip ();
				cards [1].Flip ();
			}
		}
	}

}
