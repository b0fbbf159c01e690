/*
 * Drives a three-step sequence. MoveTo sends the object running toward a target through
 * StepTimeoutMovement, then OnStepMovingDone switches to the coffin-drop animation, then
 * OnAnimationDone returns to idle and dispatches OnCoffinUnderTakerDone. Start must run before
 * MoveTo because it caches both components.
 */
using UnityEngine;

public class CoffinUndertaker : DispatchBehaviour {

	private bool moveToPlayer;
	private StepTimeoutMovement stepTimeoutMovement;
	private AnimationManager2D animationManager;

	// Use this for initialization
	void Start () {
		animationManager = GetComponentInChildren<AnimationManager2D>();
		stepTimeoutMovement = GetComponent<StepTimeoutMovement>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void MoveTo(TriggerListener target, bool moveToPlayer){
		this.moveToPlayer = moveToPlayer;
		stepTimeoutMovement.moveTarget = target;
		stepTimeoutMovement.StartMoveStep();
		stepTimeoutMovement.AddEventListener(this.gameObject);
		animationManager.PlayAnimationByName("Running", true, false);
	}
	
	public void OnStepMovingDone (StepTimeoutMovement stepTimeoutMovement)
	{
		animationManager.PlayAnimationByName("DroppingCoffin", true, false);
		// Registering for the drop animation makes OnAnimationDone run when it ends, and that
		// method ignores animations with any other name.
		animationManager.AddEventListenerTo("DroppingCoffin", this.gameObject);
	}
	
	public void OnAnimationDone(Animation2D animation2D){
		if(animation2D.name == "DroppingCoffin"){
			animationManager.PlayAnimationByName("Idle", true, false);
			DispatchMessage("OnCoffinUnderTakerDone", null);
		}
	}
	
}
