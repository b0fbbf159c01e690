/*
 * One seat at the table. It holds the two hole cards, the money not yet bet, and the chips bet
 * this round in a PokerChipsContainer. Blinds and FillUpBetAmountTo move money from the total into
 * chips, refresh both text outputs and notify listeners through DispatchMessage. The action choice
 * goes to a PokerActionDecider, which has this GameObject as listener; all-in players skip it.
 * PokerPlayerRoundInfo holds the per-round flags that ResetPlayer clears.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PokerPlayer : DispatchBehaviour {

    public int startMoneyAmount = 1000;
    public List<PokerChipType> chips;
    /// <summary>
    /// Decides whether hole cards are turned when dealt or only at the river reveal.
    /// </summary>
    public bool isAI = true;

    private List<PokerCard> pokerCards;
	private PokerCard highestPokerCard;
	private PokerCard lowestPokerCard;
    private CardPair bestPair;
    private TextMesh winnerText;
    private PokerChipsContainer pokerChipsContainer;
    private bool isSmallBlind;
    private bool isBigBlind;
    private PokerActionDecider pokerActionDecider;
    private PokerPlayerRoundInfo roundInfo;
    private int totalMoneyAmount;
    private TextMesh betAmount;
    private TextMesh totalMoneyAmountOutput;

    // Set up in Awake, so the PokerManager's Start can deal to every player whatever the script order.
	void Awake () {
        roundInfo = GetComponent<PokerPlayerRoundInfo>();
		betAmount = transform.Find ("PlayerBetAmount").GetComponent<TextMesh> ();
		totalMoneyAmountOutput = transform.Find ("TotalMoneyAmount").GetComponent<TextMesh> ();
		winnerText = transform.Find ("Winner").GetComponent<TextMesh> ();
		pokerChipsContainer = GetComponentInChildren<PokerChipsContainer> ();
		pokerActionDecider = GetComponent<PokerActionDecider> ();
        pokerActionDecider.AddEventListener(gameObject);
        
        // Money is set up in Awake, so reading it before Awake gives 0.
        this.totalMoneyAmount = this.startMoneyAmount;
		totalMoneyAmountOutput.text = string.Empty + totalMoneyAmount;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetCards(PokerCard cardOne, PokerCard cardTwo) {
		// Replaces any earlier hand list; the highest and lowest cards are worked out at once.
		this.pokerCards = new List<PokerCard> ();
		this.pokerCards.Add (cardOne); 
		this.pokerCards.Add (cardTwo);
        cardOne.SetInPlayerHand();
        cardTwo.SetInPlayerHand();
        DecideHighestPokerCardInHand();
	}

	/// <summary>
	/// Looks up the two slot children by name on every call; a missing child gives null.
	/// </summary>
	public Transform[] GetCardPositions() {
		Transform[] cardPositions = new Transform[2];
		cardPositions [0] = this.transform.Find ("FirstCardPosition");
		cardPositions [1] = this.transform.Find ("SecondCardPosition");
		return cardPositions;
	}

	public List<PokerCard> GetPokerCards() {
		return this.pokerCards;
	}

    public void SetBestPair(CardPair bestPair) {
        this.bestPair = bestPair;
    }

    public CardPair GetBestPair() {
        return this.bestPair;
    }

	public void ResetPlayer() {
		if (pokerCards != null) {
			pokerCards.ForEach (delegate(PokerCard pokerCard) {
				Destroy(pokerCard.gameObject);
			});
		}

		this.pokerChipsContainer.ResetPokerChips ();
		this.pokerCards = new List<PokerCard>();
		// An empty CardPair stands in as best pair until the showdown sets one.
		this.bestPair = new CardPair ();
		winnerText.active = false;
		this.betAmount.text = "$0";
		this.GetNameOutput ().color = Color.white;
        // All three groups of round flags are cleared: fold, per-round action state, and all-in.
        this.roundInfo.OnUnFold();
        this.roundInfo.ResetRoundInfo();
        this.roundInfo.ResetAllIn();
	}

    public void OnWon() {
		if (winnerText) {
			winnerText.active = true;
		}
    }

	public PokerCard GetHighestPokerCardInHand() {
		return this.highestPokerCard;
	}

	public PokerCard GetLowestPokerCardInHand() {
		return this.lowestPokerCard;
	}

	private void DecideHighestPokerCardInHand() {
		int highestPokerCardRank = int.MinValue;
		foreach (PokerCard card in this.pokerCards) {
			// Uses a strict comparison, and the line below compares ranks, not objects. So 9 and 9
			// gives card 0 as highest and card 1 as lowest, while 4 then King gives King as
			// highest and 4 as lowest.
			if((int)card.rank > highestPokerCardRank) {
				this.highestPokerCard = card;
				highestPokerCardRank = (int)card.rank;
			}
		}
		this.lowestPokerCard = (this.highestPokerCard.rank == pokerCards [0].rank) ? pokerCards [1] : pokerCards [0];
	}

    public void SetBigBlind(bool isBigBlind) {
		this.isBigBlind = isBigBlind;
		if (isBigBlind) {
			// Takes 10 from the money and sends 10 to listeners as OnChipsOnTable; the bet text
			// shows the chips' summed value.
			pokerChipsContainer.AddPokerChip (PokerChipType.RED);
			pokerChipsContainer.AddPokerChip (PokerChipType.RED);
			DecrementTotalMoneyAmount (10);
			betAmount.text = "$" + pokerChipsContainer.GetChipsValue();
			DispatchMessage ("OnChipsOnTable", 10);
		}
    }

    public void SetSmallBlind(bool isSmallBlind) {
		this.isSmallBlind = isSmallBlind;
		if (isSmallBlind) {
			pokerChipsContainer.AddPokerChip (PokerChipType.RED);
			DecrementTotalMoneyAmount (5);
			betAmount.text = "$" + pokerChipsContainer.GetChipsValue();
			DispatchMessage ("OnChipsOnTable", 5);
		}
    }

	/// <summary>
	/// Adds chips until this player's bet reaches newAmount. If the target is the money left (the
	/// raise button's top) or the gap to pay is at least the money left, the player goes all in with
	/// everything.
	/// </summary>
	public void FillUpBetAmountTo(int newAmount) {
		// The gap is measured from chips already bet this round. With 300 left, 20 in chips and
		// newAmount 400, the gap of 380 is at least 300, so the player goes all in and the full
		// 300 is filled.
		int amountToFill = newAmount - pokerChipsContainer.GetChipsValue ();
		if (newAmount == totalMoneyAmount || amountToFill >= totalMoneyAmount) {
			Logger.Log ("going all in! with " + totalMoneyAmount);
			newAmount = totalMoneyAmount;
            roundInfo.OnAllIn(newAmount);
            amountToFill = totalMoneyAmount;
		}
		PokerChipType[] types = ((PokerChipType[])Enum.GetValues (typeof(PokerChipType)));
	
		// Walks chip types from the last enum value to the first, taking as many of each as fit
		// into what remains. Each chip also lowers the money total by its value.
		for (int i = types.Length-1; i >= 0; i--) {
			// Integer division happens before the float conversion, so the floor below does not
			// change the count.
			float division = (amountToFill) / ((int)types[i]);
			int floored = Mathf.FloorToInt(division);
			if(floored > 0) {
				for (int j = 0; j < floored; j++) {
					pokerChipsContainer.AddPokerChip(types[i]);
					DecrementTotalMoneyAmount((int)types[i]);
				}
				amountToFill -= (int)types[i] * floored;
			}
		}
		betAmount.text = "$" + pokerChipsContainer.GetChipsValue();
	}

	public void IncrementTotalMoneyAmount(int incrementAmount) {
		this.totalMoneyAmount += incrementAmount;
		this.totalMoneyAmountOutput.text = string.Empty + totalMoneyAmount;
	}
		
	public void DecrementTotalMoneyAmount(int decrementAmount) {
		this.totalMoneyAmount -= decrementAmount;
		this.totalMoneyAmountOutput.text = string.Empty + totalMoneyAmount;
	}

	public void DoActionForRoundType(PokerRoundType roundType) {
        if (!roundInfo.IsGoingAllIn()) {
            pokerActionDecider.ChooseAction(roundType);
        } else {
            // All-in players make no choice and report done after one second. Invoke finds the
            // method by name, so OnActionChosen must keep that name.
            this.Invoke("OnActionChosen", 1f);
        }
	}

	public void OnActionChosen() {
        roundInfo.OnActionDone();
        // Listeners receive this player as the message argument.
        DispatchMessage("OnPlayerActionDone", this);
	}

	public void OnFold() {
		// OnFolded also marks the action as done. Chips already bet stay in the container; only
		// the bet text is cleared.
		this.roundInfo.OnFolded ();
		this.betAmount.text = "$0";
		DispatchMessage ("OnPlayerFolded", this);
	}

	public int GetTotalMoneyAmount() {
		return this.totalMoneyAmount;
	}

	public int GetChipsValue() {
		return this.pokerChipsContainer.GetChipsValue ();
	}

	public List<PokerChip> GetPokerChips() {
		return this.pokerChipsContainer.GetChips ();
	}

	public TextMesh GetNameOutput() {
		return this.transform.Find ("PlayerName").GetComponent<TextMesh> ();
	}

	public PokerPlayerRoundInfo GetRoundInfo() {
		return this.roundInfo;
	}

	public bool HasFolded() {
		return this.roundInfo.HasFolded ();
	}

	public PokerChipsContainer GetPokerChipsContainer() {
		return this.pokerChipsContainer;
	}

	public void ResetPokerChips() {
		// Clears the chip list and the bet text, but not the money total.
		this.pokerChipsContainer.ResetPokerChips ();
		this.betAmount.text = "$0";
	}
}
