/*
 * Lets a human player choose a poker action from a menu. ChooseAction opens the menu and labels
 * its two buttons as check/bet or call/raise, depending on CanCheckOrBet. The choice comes back
 * through OnPokerActionChosen, which adjusts the player's bet and closes the menu. It then
 * dispatches OnActionChosen through OnDone, or OnFold after a fold.
 */
using UnityEngine;

public class PokerPlayerActionDecider : PokerActionDecider {

    public PressActionDisplay chooseActionButton;
    public PokerMenu pokerMenu;
    public BetRaiseMenuButton betRaiseButton;
    public PokerMenuButton checkCallButton;

    private PokerRoundType roundType;
    private bool isActivated;

    public override void Start() {
        pokerMenu.AddEventListener(gameObject);
    }

    public override void ChooseAction(PokerRoundType roundType) {
        this.roundType = roundType;
        pokerMenu.active = true;
        betRaiseButton.Initialize();
        chooseActionButton.Show("Choose Action");
        
        if (CanCheckOrBet()) {
            checkCallButton.SetText("Check");
            checkCallButton.pokerAction = PokerActions.CHECK;
            betRaiseButton.SetText("Bet");
            // In the bet branch this value is zero, since CanCheckOrBet requires an empty table.
            betRaiseButton.SetCurrentRaiseAmount(PokerRoundManager.highestPokerChipValueOnTable);
            betRaiseButton.pokerAction = PokerActions.BET;
        } else {
            checkCallButton.SetText("Call");
            checkCallButton.pokerAction = PokerActions.CALL;
            betRaiseButton.SetText("Raise");
            betRaiseButton.SetCurrentRaiseAmount(PokerRoundManager.highestPokerChipValueOnTable);
            betRaiseButton.pokerAction = PokerActions.RAISE;
        }
        isActivated = true;
    }
    
    public void OnPokerActionChosen(PokerActions pokerAction) {
        Logger.Log(pokerAction);
        switch (pokerAction) {
            case PokerActions.BET:
                DoBet();
                break;
            case PokerActions.CALL:
               DoCall();
                break;
            case PokerActions.CHECK:
               DoCheck();
                break;
            case PokerActions.FOLD:
                DoFold();
                break;
            case PokerActions.RAISE:
                DoRaise();
                break;
        }
    }
    private void DoFold() {
        isActivated = false;
        pokerMenu.active = false;
        chooseActionButton.Hide();
        // A fold bypasses OnDone, so no OnActionChosen is sent; the menu is closed here instead.
        DispatchMessage("OnFold", null);
    }
    private void DoCheck() {
        OnDone();
    }
    private void DoCall() {
        GetComponent<PokerPlayer>().FillUpBetAmountTo(PokerRoundManager.highestPokerChipValueOnTable);
        OnDone();
    }

    private void DoBet() {
        // Bet and raise both fill the bet up to the raise button's amount, a call fills it to the
        // highest table value, and a check adds nothing.
        GetComponent<PokerPlayer>().FillUpBetAmountTo(betRaiseButton.GetCurrentRaiseAmount());
        OnDone();
    }
    private void DoRaise() {
        GetComponent<PokerPlayer>().FillUpBetAmountTo(betRaiseButton.GetCurrentRaiseAmount());
        OnDone();
    }

	/// <summary>
	/// Closes the menu before the base class dispatches, so it is already inactive when
	/// OnActionChosen goes out.
	/// </summary>
	protected override void OnDone () {
        isActivated = false;
        pokerMenu.active = false;
        chooseActionButton.Hide();
        base.OnDone();
    }
}
