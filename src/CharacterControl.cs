/*
 * The body of the player and of the characters that act like him. Input and cutscenes call the Do
 * methods, and each is handed on: moving, rolling and ducking to BodyControl and DuckComponent,
 * jumping to JumpComponent, shooting and reloading to the shoot component, the knife to
 * KnifeThrowComponent, items to SpecialItemComponent and the coin to CoinFlipComponent. It listens to
 * the jump and shoot components and to its animations, and keeps one State that picks the animation.
 * Animation names are "<legs>-<arms>": DecidePrefix gives the legs from how the body stands (Standing,
 * Running, Walking, Ducking, Jumping, Falling), so shooting on the run plays "Running-Shooting".
 * Rolling is dispatched to listeners as OnRolling and OnStopRolling.
 */
using UnityEngine;

public class CharacterControl : DispatchBehaviour {

	/// <summary>
	/// The order matters: up to DUCKING the state follows the body, the arm states up to RELOADING
	/// keep their pose while the legs change, and from THROWINGKNIFE on the character is busy until
	/// the action ends.
	/// </summary>
	public enum State {
		IDLE = 0,
		MOVING,
		JUMPING,
		FALLING,
		DUCKING,
		SHOOTING,
		RELOAD,
		RELOADING,
		THROWINGKNIFE,
		ROLLING,
		PLAYINGPIANO,
		KILLINGBOSS,
		TALKING,
		WALKINDOOR,
		DEAD
	}

	/// <summary>
	/// Standing idle first plays "Standing-Idle" once (the edge), then loops "Standing-Idle-Cycle".
	/// </summary>
	public enum IdleAnimationState {
		egde_idle = 0,
		PLAYINGCYCLE
	}

	public float rollForce = 10;

	//Components
	protected BodyControl bodyControl;
	protected AnimationManager2D animationManager;
	protected ShootComponent shootComponent;
	private JumpComponent jumpComponent;
	private DuckComponent duckComponent;
	private KnifeThrowComponent knifeThrowComponent;
	private SpecialItemComponent specialItemComponent;
	private CoinFlipComponent coinFlipComponent;

	//State
	protected IdleAnimationState idleAnimationState;
	private State state = State.IDLE;
	private string playedPrefix;
	private bool isMoving;
	private bool canSwitchAnimation = true;
	private bool isHoldingKnife;
	private bool isUsingSpecialItem;
	private bool isAlwaysLucky;
	private bool isOnHorse;
	private BossNames carryingBoss = BossNames.None;
	private bool isBossDead;

	public virtual void Awake () {
		bodyControl = GetComponent<BodyControl>();
		animationManager = transform.Find("BodyContainer/Animations").GetComponent<AnimationManager2D>();
		jumpComponent = GetComponent<JumpComponent>();
		duckComponent = GetComponent<DuckComponent>();
		shootComponent = GetComponentInChildren<ShootComponent>();
		knifeThrowComponent = GetComponent<KnifeThrowComponent>();
		specialItemComponent = GetComponent<SpecialItemComponent>();
		coinFlipComponent = GetComponent<CoinFlipComponent>();

		ListenToAnimations();
		// Bodies that only walk and talk have no jump or shoot component.
		if (jumpComponent) {
			jumpComponent.AddEventListener(gameObject);
		}
		if (shootComponent) {
			shootComponent.AddEventListener(gameObject);
		}
	}

	public virtual void Start () {
		SwitchState(state, true);
	}

	//Moving
	/// <summary>
	/// Called every frame with the input, zero included, which is what stops the body. A roll carries
	/// the body on its own, so the input moves it again once the roll ends.
	/// </summary>
	public virtual void DoMove (float direction) {
		isMoving = Mathf.Abs(direction) >= 0.1f;
		if (state != State.ROLLING) {
			bodyControl.Move(direction);
		}
		UpdateState();
	}

	public void StandStill () {
		bodyControl.StopMoving();
		isMoving = false;
		UpdateState();
	}

	/// <summary>
	/// Rolls along the way the body faces; the roll ends with its animation.
	/// </summary>
	public void DoRoll (SoundObject onRollSound) {
		if (!IsBusy() && IsOnGround()) {
			SwitchState(State.ROLLING);
			onRollSound.Play(true);
			specialItemComponent.HideShotGun();
			bodyControl.DoApplyForce(new Vector2(transform.Find("BodyContainer").right.x * rollForce, 0));
			DispatchMessage("OnRolling");
		}
	}

	private void StopRolling () {
		specialItemComponent.ShowShotGun();
		ReturnToBaseState();
		DispatchMessage("OnStopRolling");
	}

	/// <summary>
	/// Repeated calls while ducked do nothing.
	/// </summary>
	public void DoDuck () {
		if (!IsBusy() && IsOnGround() && !duckComponent.IsDucking()) {
			duckComponent.OnDuck();
			bodyControl.OnDuck();
			UpdateState();
		}
	}

	public void OnDuckingDone () {
		if (duckComponent.IsDucking()) {
			duckComponent.OnDuckingDone();
			bodyControl.OnDuckingDone(bodyControl.IsWalkingRequested());
			UpdateState();
		}
	}

	//Jumping
	/// <summary>
	/// Called every frame the button is held; JumpComponent jumps once per press.
	/// </summary>
	public void DoJump () {
		if (!IsBusy()) {
			jumpComponent.OnJump();
		}
	}

	public void DoStopJump () {
		jumpComponent.OnJumpReleased();
	}

	/// <summary>
	/// A jump button held over a spawn would never be seen released, so the release is given here.
	/// </summary>
	public void FixBugJumpHeldAndReleasedWhenMaybeJumping () {
		jumpComponent.OnJumpReleased();
	}

	public bool IsOnGround () {
		return !jumpComponent || jumpComponent.GetJumpState() == JumpComponent.JumpState.ONGROUND;
	}

	private void OnJump () {
		UpdateState();
	}

	private void OnFalling () {
		UpdateState();
	}

	private void OnOnGround () {
		UpdateState();
	}

	//Shooting
	public void DoShoot () {
		if (!IsBusy()) {
			shootComponent.DoShoot();
		}
	}

	public void DoReload () {
		if (!IsBusy()) {
			shootComponent.Reload();
		}
	}

	/// <summary>
	/// The shoot component reports each shot; a cutscene may call it to show a shot alone.
	/// </summary>
	public void OnShot () {
		SwitchState(State.SHOOTING, true);
	}

	private void OnStopShooingAnimation () {
		if (state == State.SHOOTING) {
			ReturnToBaseState();
		}
	}

	private void OnRequestReload () {
		if (!IsBusy()) {
			SwitchState(State.RELOAD, true);
		}
	}

	private void OnReloadBullet () {
		if (!IsBusy()) {
			SwitchState(State.RELOADING, true);
		}
	}

	//Knife
	/// <summary>
	/// While held the throw reaches further every throwDistanceIncrementTimeout seconds.
	/// </summary>
	public void OnKnifeThrowingHeld () {
		if (!isHoldingKnife && knifeThrowComponent.CanThrowKnife()) {
			isHoldingKnife = true;
			Invoke("IncrementThrowingDistance", knifeThrowComponent.throwDistanceIncrementTimeout);
		}
	}

	private void IncrementThrowingDistance () {
		knifeThrowComponent.IncrementThrowingDistance();
		Invoke("IncrementThrowingDistance", knifeThrowComponent.throwDistanceIncrementTimeout);
	}

	public void OnKnifeThrowingReleased () {
		if (isHoldingKnife && !IsBusy()) {
			SwitchState(State.THROWINGKNIFE);
			knifeThrowComponent.ThrowKnife();
		}
		CancelKnifeThrowing();
	}

	public void CancelKnifeThrowing () {
		isHoldingKnife = false;
		CancelInvoke("IncrementThrowingDistance");
		knifeThrowComponent.ResetThrowingDistance();
	}

	//Special items
	public void DoShootShotGun () {
		if (!IsBusy() && !isUsingSpecialItem) {
			isUsingSpecialItem = true;
			specialItemComponent.ShootShotGun();
		}
	}

	/// <summary>
	/// The held item is given up as the dynamite leaves the hand.
	/// </summary>
	public void DoThrowDynamite () {
		if (!IsBusy()) {
			specialItemComponent.ThrowDynamite();
			specialItemComponent.ResetCurrentThrowItemType();
		}
	}

	public void DoUseShield () {
		if (!IsBusy()) {
			specialItemComponent.UseShield();
		}
	}

	/// <summary>
	/// The next shotgun shot waits shootShotGunTimeout, and the carried shotgun shows again then.
	/// </summary>
	public void OnSpecialItemUsed () {
		Invoke("OnSpecialItemReady", specialItemComponent.shootShotGunTimeout);
	}

	private void OnSpecialItemReady () {
		isUsingSpecialItem = false;
		specialItemComponent.ShowShotGun();
	}

	public void DoCoinFlip () {
		if (!IsBusy()) {
			coinFlipComponent.DoFlip();
		}
	}

	//Luck
	/// <summary>
	/// From then on every luck roll is lucky.
	/// </summary>
	public void ActivateAlwaysLucky () {
		isAlwaysLucky = true;
	}

	public bool IsAlwaysLucky () {
		return isAlwaysLucky;
	}

	//Smoke
	public void OnInSmoke () {
		bodyControl.OnWalking();
	}

	public void OnSmokeGone () {
		bodyControl.OnWalkingDone();
	}

	//Talking and the village
	public void OnTalking () {
		bodyControl.StopMoving();
		isMoving = false;
		SwitchState(State.TALKING);
	}

	public void OnTalkingDone () {
		ReturnToBaseState();
	}

	/// <summary>
	/// The talking animation has no pose for carrying a boss or riding.
	/// </summary>
	public bool CanPlayTalkAnimation () {
		return !IsCarryingBoss() && !isOnHorse;
	}

	public void DoPlayPiano () {
		if (!IsBusy()) {
			SwitchState(State.PLAYINGPIANO);
		}
	}

	public bool IsOnHorse () {
		return isOnHorse;
	}

	/// <summary>
	/// Told by the horse riding when the character gets on or off.
	/// </summary>
	public void SetOnHorse (bool isOnHorse) {
		this.isOnHorse = isOnHorse;
	}

	//Bosses
	/// <summary>
	/// Plays "Killing-" and the boss name; the boss is dead from then on, and may still be carried.
	/// </summary>
	public void PlayKillBossAnimation (BossNames bossName) {
		isBossDead = true;
		SwitchState(State.KILLINGBOSS);
		animationManager.PlayAnimationByName("Killing-" + bossName, true, false);
	}

	/// <summary>
	/// Ducks to lift the boss and stands up again.
	/// </summary>
	public void PickupBoss (BossNames bossName) {
		SetPickedUpBossName(bossName);
		DoDuck();
		Invoke("OnDuckingDone", 0.3f);
	}

	/// <summary>
	/// BossNames.None puts the boss down. Of the children of BodyContainer/CarriedBosses, only the one
	/// named after the carried boss is shown.
	/// </summary>
	public void SetPickedUpBossName (BossNames bossName) {
		carryingBoss = bossName;
		foreach (Transform boss in transform.Find("BodyContainer/CarriedBosses")) {
			boss.gameObject.active = boss.name == bossName.ToString();
		}
	}

	public BossNames GetCarryingBoss () {
		return carryingBoss;
	}

	public bool IsCarryingBoss () {
		return carryingBoss != BossNames.None;
	}

	public void SetBossDead (bool isBossDead) {
		this.isBossDead = isBossDead;
	}

	public bool IsCarryingDeadBoss () {
		return IsCarryingBoss() && isBossDead;
	}

	public void OnDeath () {
		SwitchState(State.DEAD);
	}

	public bool IsRolling () {
		return state == State.ROLLING;
	}

	public Transform GetRightArmTransform () {
		return transform.Find("BodyContainer/RightArm");
	}

	//Animations
	public AnimationManager2D GetAnimationManager () {
		return animationManager;
	}

	/// <summary>
	/// The old animations are switched off and the new ones play the current state from now on.
	/// </summary>
	public void SwapAnimationManager (AnimationManager2D newAnimationManager) {
		animationManager.gameObject.active = false;
		animationManager = newAnimationManager;
		animationManager.gameObject.active = true;
		ListenToAnimations();
		SwitchState(state, true);
	}

	/// <summary>
	/// While disabled the state still changes but no animation is played, so others can pose the body.
	/// </summary>
	public void DisableAnimationSwitching () {
		canSwitchAnimation = false;
	}

	public void EnableAnimationSwitching () {
		canSwitchAnimation = true;
		SwitchState(state, true);
	}

	/// <summary>
	/// Ends the actions that play once: the edge idle turns into the idle cycle, and rolling, knife
	/// throwing, reloading a bullet, the piano and the boss kill return to the body's state.
	/// </summary>
	public virtual void OnAnimationDone (Animation2D animation2D) {
		if (idleAnimationState == IdleAnimationState.egde_idle && animation2D.name == "Standing-Idle") {
			idleAnimationState = IdleAnimationState.PLAYINGCYCLE;
			animationManager.PlayAnimationByName("Standing-Idle-Cycle", false, false);
		}

		if (state == State.ROLLING && animation2D.name == "Standing-Rolling") {
			StopRolling();
		}

		if ((state == State.THROWINGKNIFE && animation2D.name == "Standing-KnifeThrow")
		    || (state == State.RELOADING && animation2D.name.EndsWith("-Reloading"))
		    || (state == State.PLAYINGPIANO && animation2D.name == "Standing-PlayingPiano")
		    || (state == State.KILLINGBOSS && animation2D.name.StartsWith("Killing-"))) {
			ReturnToBaseState();
		}
	}

	/// <summary>
	/// Body animations resume at the frame of the one before, so legs and arms change without a jump.
	/// </summary>
	protected virtual void PlayAnimationForState (State newState) {
		switch (newState) {
		case State.IDLE:
			idleAnimationState = IdleAnimationState.egde_idle;
			animationManager.ResumeAnimationSynced(DecidePrefix() + "-Idle", false);
			break;
		case State.MOVING:
		case State.JUMPING:
		case State.FALLING:
		case State.DUCKING:
			animationManager.ResumeAnimationSynced(DecidePrefix() + "-Idle", false);
			break;
		case State.SHOOTING:
			// An empty gun shows no muzzle flash.
			if (shootComponent.GetBulletsLeft() > 0) {
				animationManager.PlayIndependentAnimationByName(DecidePrefix() + "-GunFlashFront", true, false, false);
			}
			animationManager.ResumeAnimationSynced(DecidePrefix() + "-Shooting", false);
			break;
		case State.RELOAD:
			animationManager.ResumeAnimationSynced(DecidePrefix() + "-Reload", false);
			break;
		case State.RELOADING:
			animationManager.ResumeAnimationSynced(DecidePrefix() + "-Reloading", false);
			break;
		case State.THROWINGKNIFE:
			animationManager.PlayAnimationByName("Standing-KnifeThrow", true, false);
			break;
		case State.ROLLING:
			animationManager.PlayAnimationByName("Standing-Rolling", true, false);
			break;
		case State.PLAYINGPIANO:
			animationManager.PlayAnimationByName("Standing-PlayingPiano", true, false);
			break;
		case State.TALKING:
			animationManager.PlayAnimationByName("Standing-Talking", true, false);
			break;
		case State.DEAD:
			animationManager.PlayAnimationByName("DeathAnimation", true, false);
			break;
		}
	}

	/// <summary>
	/// The legs part of the animation names.
	/// </summary>
	protected string DecidePrefix () {
		switch (GetBodyState()) {
		case State.JUMPING:
			return "Jumping";
		case State.FALLING:
			return "Falling";
		case State.DUCKING:
			return "Ducking";
		case State.MOVING:
			return bodyControl.IsWalkingRequested() ? "Walking" : "Running";
		}
		return "Standing";
	}

	/// <summary>
	/// The state the body is in when it does nothing else.
	/// </summary>
	private State GetBodyState () {
		if (!IsOnGround()) {
			return jumpComponent.GetJumpState() == JumpComponent.JumpState.FALLING ? State.FALLING : State.JUMPING;
		}
		if (duckComponent && duckComponent.IsDucking()) {
			return State.DUCKING;
		}
		return isMoving ? State.MOVING : State.IDLE;
	}

	private bool IsBusy () {
		return state >= State.THROWINGKNIFE;
	}

	/// <summary>
	/// Busy states wait for their end; arm states keep the pose and only follow the legs.
	/// </summary>
	private void UpdateState () {
		if (!IsBusy()) {
			SwitchState(state >= State.SHOOTING ? state : GetBodyState());
		}
	}

	private void ReturnToBaseState () {
		SwitchState(GetBodyState());
	}

	/// <summary>
	/// The animation is played again only when the state or the legs change, unless replay is asked.
	/// </summary>
	private void SwitchState (State newState, bool replay = false) {
		string prefix = DecidePrefix();
		if (replay || newState != state || prefix != playedPrefix) {
			state = newState;
			playedPrefix = prefix;
			if (canSwitchAnimation) {
				PlayAnimationForState(newState);
			}
		}
	}

	private void ListenToAnimations () {
		foreach (Animation2D animation2D in animationManager.GetComponentsInChildren<Animation2D>()) {
			animation2D.AddEventListener(gameObject);
		}
	}
}
