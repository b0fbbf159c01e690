/*
 * Picks a random poker action for a computer player, sets its bet through PokerPlayer, and after
 * one second reports through OnDone or OnFolding.
 */
using UnityEngine;

public class PokerAIActionDecider : PokerActionDecider {

    public override void ChooseAction(PokerRoundType roundType) {
        bool isFirstInRound = GetComponent<PokerPlayerRoundInfo>().IsFirstInRound();
        DecideBestAction(isFirstInRound);
    }

    private void DecideBestAction(bool isFirstInRound) {
        // Range(0, 10) yields 0 to 9. A 9 folds (one in ten), 5 to 8 bet or raise (four in ten),
        // and 0 to 4 check when allowed and otherwise call.
        int action = Random.Range(0, 10);
        if(action == 9) {
            Logger.Log(name + " folds");
            // Invoke finds the method by name, so renaming OnFolding or OnDone breaks the delayed
            // call.
            Invoke("OnFolding", 1f);
        } else if (action > 4){
            Logger.Log(name + " bets/raises");
            if (PokerRoundManager.highestPokerChipValueOnTable > 0) {
                GetComponent<PokerPlayer>().FillUpBetAmountTo(PokerRoundManager.highestPokerChipValueOnTable * 2);

            } else {
                GetComponent<PokerPlayer>().FillUpBetAmountTo(25);
            }
            Invoke("OnDone", 1f);
        } else if (CanCheckOrBet()){
            Logger.Log(name + " checks");
            Invoke("OnDone", 1f);
        } else {
            Logger.Log(name + " calls");
            GetComponent<PokerPlayer>().FillUpBetAmountTo(PokerRoundManager.highestPokerChipValueOnTable);
            Invoke("OnDone", 1f);
        }
    }

    private void OnFolding() {
        DispatchMessage("OnFold", null);
        
    }
   
}
