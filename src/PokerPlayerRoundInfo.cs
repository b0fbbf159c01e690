/*
 * Per-player flags for the current betting round and hand: folded, first to act, action done, and
 * all-in with its amount. They are cleared in three separate groups: OnUnFold, ResetRoundInfo and
 * ResetAllIn. ResetRoundInfo alone leaves fold and all-in state in place.
 */
using UnityEngine;

public class PokerPlayerRoundInfo : MonoBehaviour {

	private bool hasFolded;
	private bool isFirstInRound;
	private bool hasDoneAction;
    private bool isGoingAllIn;
    private int allInAmount;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public bool HasFolded() {
		return this.hasFolded;
	}

    public void OnAllIn(int amount) {
        this.isGoingAllIn = true;
        // Set from FillUpBetAmountTo; while true, DoActionForRoundType skips the decision.
        this.allInAmount = amount;
    }

	public void OnFolded() {
		this.hasFolded = true;
		// Folding counts as the player's action for this round.
		OnActionDone ();
	}

    public void SetFirstInRound(bool isFirstInRound) {
        this.isFirstInRound = isFirstInRound;
    }

	public bool IsFirstInRound() {
		return this.isFirstInRound;
	}

	public bool HasDoneAction() {
		return this.hasDoneAction;
	}

    public bool IsGoingAllIn() {
        return this.isGoingAllIn;
    }

    public int GetAllInAmount() {
        return this.allInAmount;
    }

	public void OnActionDone() {
		this.hasDoneAction = true;
	}

    public void OnUnFold() {
        this.hasFolded = false;
    }
    public void ResetRoundInfo() {
        this.hasDoneAction = false;
        this.isFirstInRound = false;
    }

    public void ResetAllIn() {
        this.isGoingAllIn = false;
        this.allInAmount = 0;
    }
		
}
