/*
 * Runs a sheriff villager through a script tracked by sherrifState. Finishing talk while Idle
 * plays animationNameAfterTalking, and GettingUp starts a walk. Arrival plays Writing with the
 * drawing, and the end of Writing sets stateAfterDrawing, enables the wanted poster, saves related
 * components and dispatches OnWritingDone. The text-box methods pick one of two boxes by state,
 * and SetSherrifState restores a saved state and later shows the animation's final frame. Two
 * empty hooks let subclasses add steps.
 */
using UnityEngine;

public class Sherrif : Villager {
	
	public GameObject bottle;
	
	public Animation2D drawing;
	public string animationNameAfterTalking = "GettingUp";
	public SherrifState stateAfterDrawing = SherrifState.Laying;
	
	public TextBoxManager onDrawingDoneTextBoxManager;
	
	/// <summary>
	/// Starts as Idle, the enum's first value, until the script or SetSherrifState changes it.
	/// </summary>
	protected SherrifState sherrifState;
	
	// Use this for initialization
	public override void Start () {
		animationManager = GetComponentInChildren<AnimationManager2D>();
		talkTrigger = transform.Find("TalkTrigger").GetComponent<TriggerListener>();
		
		talkTrigger.AddEventListener(gameObject);
		
		stepTimeoutMovement = GetComponent<StepTimeoutMovement>();
		stepTimeoutMovement.AddEventListener(gameObject);
		
		animationManager.AddEventListenerTo("GettingUp", gameObject);
		animationManager.AddEventListenerTo("Writing", gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public virtual void OnAnimationDone(Animation2D animation2D){
		
		if(animation2D.name == "GettingUp"){
		
			bottle.GetComponent<SpriteRenderer>().enabled = true;
			
			animationManager.PlayAnimationByName("Walking", true, false);
			sherrifState = SherrifState.Walking;
			stepTimeoutMovement.StartMoveStep();
		}
		
		if(animation2D.name == "Writing"){
			// The state is set, canTalk enabled and the subclass hook run before OnWritingDone is
			// dispatched, so listeners see the state after any subclass changes.
			sherrifState = stateAfterDrawing;
							
			WantedPoster wantedPoster = SceneUtils.FindObject<WantedPoster>();
			
			if(wantedPoster){
				wantedPoster.collider.enabled = true;
			}
			
			GetComponent<SheriffSaveComponent>().Save(false);
			
			if(bottle){
				bottle.GetComponent<SpriteSaveComponent>().Save(false);
			}
			
			SceneUtils.FindObject<Animation2DSaveComponent>().Save(false);
			
			canTalk = true;
			
			DoExtraOnDrawingDone();
			
			DispatchMessage("OnWritingDone", null);
		}
	}

	public virtual void OnStepMovingDone (StepTimeoutMovement stepTimeoutMovement)
	{
		animationManager.PlayAnimationByName("Writing", true, false);
		animationManager.AddEventListenerTo("Writing", gameObject);
		
		drawing.Play(false, false, false);
	}
	
	protected override void ShowTextBox(){
		// Before drawing is finished the normal box is used; once the state equals
		// stateAfterDrawing (Laying by default), the after-drawing box is used.
		if(sherrifState != stateAfterDrawing){
			textBoxManager.AddEventListener(gameObject);
	
			textBoxManager.Show();
			textBoxManager.OnActivated();
		}else{
			onDrawingDoneTextBoxManager.AddEventListener(gameObject);
	
			onDrawingDoneTextBoxManager.Show();
			onDrawingDoneTextBoxManager.OnActivated();
		}
	}
	
	public override void OnTextDone ()
	{
		// Only Idle and stateAfterDrawing react here, and any other state ignores the end of text.
		// If stateAfterDrawing were Idle, the first branch would always win.
		if(sherrifState == SherrifState.Idle){
			textBoxManager.Hide();
			textBoxManager.Reset();
			DispatchMessage("OnStopTalking", this);
			textBoxManager.RemoveEventListener(gameObject);
			
			animationManager.PlayAnimationByName(animationNameAfterTalking, true, false);
			
			DoExtraOnTextDoneAndIdle();
		}else if(sherrifState == stateAfterDrawing){
			onDrawingDoneTextBoxManager.RemoveEventListener(gameObject);
			onDrawingDoneTextBoxManager.Hide();
			onDrawingDoneTextBoxManager.Reset();
			
			Invoke("ResetTalking", .2f);
		}
	}
	
	protected virtual void DoExtraOnDrawingDone(){
		
	}
	
	protected virtual void DoExtraOnTextDoneAndIdle(){
		
	}

	public SherrifState GetSherrifState(){
		return sherrifState;
	}
	
	public TriggerListener GetTalkTrigger(){
		return talkTrigger;
	}
	
	public void SetSherrifState(string sherrifStateString){
		// Enum.Parse is case-sensitive here and throws for a string that names no SherrifState
		// member.
		sherrifState = (SherrifState)System.Enum.Parse(typeof(SherrifState), sherrifStateString);
		// The delayed call re-fetches animationManager itself, so it does not depend on Start
		// having run. The poster is enabled whatever state was restored.
		Invoke("OnSavedStateSet", 0.5f);
		
		WantedPoster wantedPoster = SceneUtils.FindObject<WantedPoster>();
			
		if(wantedPoster){
			wantedPoster.collider.enabled = true;
		}
	}
	
	protected virtual void OnSavedStateSet(){
		animationManager = GetComponentInChildren<AnimationManager2D>();
		animationManager.PlayAnimationByName("Writing", false, false);
		animationManager.SetLastFrameForAnimation("Writing", false);
	}
	
	public enum SherrifState{
		Idle, Walking, Laying, FallingDown
	}
}
