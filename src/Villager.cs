using UnityEngine;

/// <summary>
/// A townsperson the player talks to. Its "TalkTrigger" child tells the player's PlayerTalkComponent
/// when he can talk; talking shows the text box, and once its text is done the villager can be talked to
/// again and its listeners get "OnStopTalking". A jailed or buried boss changes what it says, when it has
/// a text box for that.
/// </summary>
public class Villager : DispatchBehaviour {

	public enum State {
		IDLE, TALKING, BOSS_JAILED, BOSS_BURRIED
	}

	public TextBoxManager textBoxManager;
	public TextBoxManager onBossJailedTextBoxManager;
	public TextBoxManager onBossBurriedTextBoxManager;

	protected AnimationManager2D animationManager;
	protected TriggerListener talkTrigger;
	protected StepTimeoutMovement stepTimeoutMovement;

	/// <summary>
	/// The text box the next talk shows; when null it is textBoxManager.
	/// </summary>
	protected TextBoxManager textBoxManagerToUse;
	protected State state;
	protected bool canTalk = true;

	public virtual void Start () {
		animationManager = GetComponentInChildren<AnimationManager2D>();
		talkTrigger = transform.Find("TalkTrigger").GetComponent<TriggerListener>();
		talkTrigger.AddEventListener(gameObject);
	}

	public void OnListenerTrigger (Collider coll) {
		PlayerTalkComponent playerTalkComponent = coll.gameObject.GetComponent<PlayerTalkComponent>();
		if(playerTalkComponent){
			playerTalkComponent.CanTalkToVillager(this);
		}
	}

	public void OnListenerTriggerExit (Collider coll) {
		PlayerTalkComponent playerTalkComponent = coll.gameObject.GetComponent<PlayerTalkComponent>();
		if(playerTalkComponent){
			playerTalkComponent.CannotTalkToVillager();
		}
	}

	public bool CanTalk () {
		return canTalk;
	}

	/// <summary>
	/// No talk can start again until ResetTalking.
	/// </summary>
	public void StartTalking () {
		canTalk = false;
		SwitchState(State.TALKING);
	}

	protected virtual void SwitchState (State newState) {
		switch(newState){
		case State.TALKING:
			ShowTextBox();
			break;
		case State.BOSS_JAILED:
			textBoxManagerToUse = onBossJailedTextBoxManager;
			break;
		case State.BOSS_BURRIED:
			textBoxManagerToUse = onBossBurriedTextBoxManager;
			break;
		}

		state = newState;
	}

	protected virtual void ShowTextBox () {
		if(!textBoxManagerToUse){
			textBoxManagerToUse = textBoxManager;
		}
		textBoxManagerToUse.AddEventListener(gameObject);

		textBoxManagerToUse.Show();
		textBoxManagerToUse.OnActivated();
	}

	public virtual void OnTextDone () {
		textBoxManagerToUse.RemoveEventListener(gameObject);
		textBoxManagerToUse.Hide();
		textBoxManagerToUse.Reset();

		// Short delay so the press that ended the text does not start a new talk.
		Invoke("ResetTalking", .2f);
	}

	protected void ResetTalking () {
		canTalk = true;
		SwitchState(State.IDLE);
		DispatchMessage("OnStopTalking", this);
	}

	public void OnBossJailed () {
		SwitchState(State.BOSS_JAILED);
	}

	public void OnBossBurried () {
		SwitchState(State.BOSS_BURRIED);
	}
}
