/*
 * A Sherrif variant that starts walking once talking ends. After drawing, it retargets its walk to
 * walkDestinationAfterDrawing, and on arrival it falls down and saves. hasDrawn decides which
 * ending OnStepMovingDone takes.
 */
using UnityEngine;

public class SecondCloverCreekSherrif : Sherrif {

	public TriggerListener walkDestinationAfterDrawing;

	private bool hasDrawn;
	
	public override void Start ()
	{
		// Does not call base.Start; it repeats that setup but registers only for Writing, not
		// GettingUp.
		animationManager = GetComponentInChildren<AnimationManager2D>();
		talkTrigger = transform.Find("TalkTrigger").GetComponent<TriggerListener>();
		
		talkTrigger.AddEventListener(gameObject);
		
		stepTimeoutMovement = GetComponent<StepTimeoutMovement>();
		stepTimeoutMovement.AddEventListener(gameObject);
		
		animationManager.AddEventListenerTo("Writing", gameObject);
	}
	
	protected override void DoExtraOnTextDoneAndIdle ()
	{
		sherrifState = SherrifState.Walking;
		stepTimeoutMovement.StartMoveStep();
	}

	protected override void DoExtraOnDrawingDone(){
		canTalk = false;
		hasDrawn = true;
		
		// The old target stops notifying this object and its collider is disabled before the
		// movement is retargeted. The new destination then reports to the object holding the
		// StepTimeoutMovement.
		stepTimeoutMovement.moveTarget.RemoveEventListener(gameObject);
		stepTimeoutMovement.moveTarget.collider.enabled = false;
		
		stepTimeoutMovement.moveTarget = walkDestinationAfterDrawing;
		walkDestinationAfterDrawing.AddEventListener(stepTimeoutMovement.gameObject);
		
		stepTimeoutMovement.StartMoveStep();
		sherrifState = SherrifState.Walking;
		animationManager.PlayAnimationByName("Walking", true, false);
	}
	
	public override void OnStepMovingDone (StepTimeoutMovement stepTimeoutMovement)
	{
		// hasDrawn is set only in DoExtraOnDrawingDone. So the first arrival plays Writing and the
		// drawing, and the arrival after drawing plays FallingDown and saves the sheriff and
		// animation state.
		if(hasDrawn){
			sherrifState = SherrifState.FallingDown;
			animationManager.PlayAnimationByName("FallingDown", true, false);
			
			canTalk = true;
			
			GetComponent<SheriffSaveComponent>().Save(false);
			SceneUtils.FindObject<Animation2DSaveComponent>().Save(false);
		}else{
			animationManager.PlayAnimationByName("Writing", true, false);
			animationManager.AddEventListenerTo("Writing", gameObject);
			
			drawing.Play(false, false, false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Replaces the base step. Only a saved FallingDown state jumps to that animation's last frame;
	/// any other saved state leaves the animation as it is.
	/// </summary>
	protected override void OnSavedStateSet ()
	{
		if(sherrifState == SherrifState.FallingDown){
			animationManager = GetComponentInChildren<AnimationManager2D>();
			animationManager.PlayAnimationByName("FallingDown", false, false);
			animationManager.SetLastFrameForAnimation("FallingDown", false);
		}
	}
}
