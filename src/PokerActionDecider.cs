/*
 * Base for choosing a player's action: subclasses override ChooseAction, finish through OnDone,
 * which dispatches OnActionChosen, and use CanCheckOrBet.
 */
using UnityEngine;

public class PokerActionDecider : DispatchBehaviour {

	
	public virtual void Start () {
        
    }
	
	protected virtual void OnDone() {
        DispatchMessage("OnActionChosen", null);
    }
    
    public virtual void ChooseAction(PokerRoundType roundType) {}

    protected bool CanCheckOrBet() {
        return GetComponent<PokerPlayerRoundInfo>().IsFirstInRound() && PokerRoundManager.highestPokerChipValueOnTable == 0; 
    }
}
