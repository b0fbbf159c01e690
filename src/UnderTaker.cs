/*
 * Plays the undertaker's grave animations from a three-value state. A dropped boss starts that
 * boss's burial animation and saves, SetBurriedState shows the final pose, and the end of any
 * animation whose name begins with "Burrying" dispatches OnBurried.
 */
using UnityEngine;

public class UnderTaker : Villager{

	private BossNames bossToBurry;

	private UnderTakerState underTakerState;

    public void OnBossDropped(BossNames bossName){
		bossToBurry = bossName;
		SwitchUnderTakerState(UnderTakerState.BURRYING);

		GetComponent<SaveComponent>().Save(false);
	}
	
	private void SetState(UnderTakerState underTakerState){
		SwitchUnderTakerState(underTakerState);
	}
	
	public void SetBurriedState(){
		SwitchUnderTakerState(UnderTakerState.BURRIED);
	}
	
	public void OnAnimationDone(Animation2D animation2D){
		
		if(animation2D.name.StartsWith("Burrying")){
			DispatchMessage("OnBurried", null);
		}
	}
	
	private void SwitchUnderTakerState(UnderTakerState underTakerState){

		switch(underTakerState){
		case UnderTakerState.EMPTYGRAVE:
			animationManager.PlayAnimationByName("Standing", false, false);
			break;
		case UnderTakerState.BURRYING:
			// The enum value's name is appended, so each BossNames value needs an animation called
			// "Burrying-" followed by that name. bossToBurry must be set before this case runs.
			animationManager.PlayAnimationByName("Burrying-" + bossToBurry, false, false);
			animationManager.AddEventListenerTo("Burrying-" + bossToBurry, gameObject);
			break;
		case UnderTakerState.BURRIED:
			animationManager.PlayAnimationByName("Burried", false, false);
			break;
		}

		this.underTakerState = underTakerState;
	}
	
	private enum UnderTakerState{
		EMPTYGRAVE, BURRYING, BURRIED
	};
	
	
}
