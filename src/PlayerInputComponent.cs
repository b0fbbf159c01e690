/*
 * Reads Unity's input every frame and turns it into calls on CharacterControl, Player and the town
 * action components. Every axis and button name is suffixed with playerExtension, so each player
 * can have separate bindings. Outside town, Shoot, SpecialItem and Reload shoot, use the item and
 * reload; in town they run whichever interaction actionState selects. The SetAt methods set that
 * state and show the matching prompt on PressActionDisplay, and SetNormalActionState clears both.
 * Pausing disables the component, so Update stops reading input.
 */
using UnityEngine;

public class PlayerInputComponent : DispatchBehaviour {

	/// <summary>
	/// The interaction the player is currently at. The SetAt methods choose it, and it is read when
	/// Shoot, SpecialItem, Reload or DoorEnter is pressed in town.
	/// </summary>
	private enum ActionState {
		NORMAL = 0,
		ATDOOR,
		ATVILLAGER,
		ATGAMBLER,
		ATSHOP,
		ATVILLAGEOBJECT,
		ATPIANO,
		ATCARTPUSH
	}

	public string playerExtension = ""; // use this to chose which inputs to use for the player. E.g. "1" will start with Fire1, Horizontel1...
	private bool isInTown = false;
	private ActionState actionState = ActionState.NORMAL;
	private CharacterControl playerControl;
	private SpecialItemComponent specialItemComponent;
	private BodyControl bodyControl;
	private Player player;

	/// <summary>
	/// Press flags pair each release with an earlier press, so the release calls run once per
	/// press. Keyboard and controller are tracked apart because the controller inputs are read as
	/// axes, which have no up events.
	/// </summary>
	private bool downPressedKeyboard;
	private bool shiftPressedKeyboard;
	private bool knifeThrowPressedKeyboard;
	private bool downPressedController;
	private bool isWalkingWithController;
	private bool knifeThrowPressedController;
	private bool isHoldingRollingOnController;

	public virtual void Awake () {
		playerControl = GetComponent<CharacterControl> ();
		bodyControl = GetComponent<BodyControl> ();
		specialItemComponent = GetComponent<SpecialItemComponent> ();
		player = GetComponent<Player> ();
	}

	void Start () {
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// Sent every frame, even at zero, so CharacterControl also receives the stop input.
		playerControl.DoMove(Input.GetAxis ("Horizontal" + playerExtension));

		// GetButton is true while held, so DoJump repeats each frame until the release calls
		// DoStopJump.
		if (Input.GetButton("Jump" + playerExtension)) {
			playerControl.DoJump ();
		}

		if (Input.GetButtonUp("Jump" + playerExtension)) {
			playerControl.DoStopJump ();
		}

		// In town, Shoot doubles as the action button.
		if (Input.GetButtonDown("Shoot" + playerExtension)) {
			if (!isInTown) {
				playerControl.DoShoot ();
			} else {
				DoActionsOnInTown ();
			}
		}

		if (Input.GetButtonDown("DoorEnter" + playerExtension) && isInTown && actionState == ActionState.ATDOOR) {
			GetComponent<PlayerDoorComponent>().EnterHouse ();
		}

		if (Input.GetButtonDown ("SpecialItem" + playerExtension)) {
			if (!isInTown) {
				// Other item types do nothing.
				switch (specialItemComponent.GetCurrentSpecialItemType()) {
				case SpecialItemTypes.SHOTGUN:
					playerControl.DoShootShotGun ();
					break;
				case SpecialItemTypes.DYNAMITE:
					playerControl.DoThrowDynamite ();
					break;
				case SpecialItemTypes.SHIELD:
					playerControl.DoUseShield ();
					break;
				default:
					break;
				}
			} else {
				DoSpecialItemActionsInTown();
			}
		}

		if (Input.GetButtonDown ("Roll" + playerExtension)) {
			player.DoRoll ();
		}

		if (Input.GetButtonDown ("ThrowKnife" + playerExtension) && !isInTown) {
			knifeThrowPressedKeyboard = true;
			playerControl.OnKnifeThrowingHeld();
		}

		if (knifeThrowPressedKeyboard && !isInTown && Input.GetButtonUp ("ThrowKnife" + playerExtension)) {
			playerControl.OnKnifeThrowingReleased();
			knifeThrowPressedKeyboard = false;
		}

		if (Input.GetButtonDown ("CoinFlip" + playerExtension)) {
			playerControl.DoCoinFlip();
		}

		// A trigger axis acts as a button. Past 0.2 it rolls once, and the flag blocks further
		// rolls until the axis drops below 0.2: 0.5 rolls, 0.6 on the next frame does nothing, and
		// 0.1 rearms it.
		if (Input.GetAxis ("Roll_Controller" + playerExtension) > 0.2f && !isHoldingRollingOnController) {
			isHoldingRollingOnController = true;
			player.DoRoll();
		}

		if (isHoldingRollingOnController && Input.GetAxis ("Roll_Controller" + playerExtension) < 0.2f) {
			isHoldingRollingOnController = false;
		}

		// Unlike rolling, there is no latch: OnKnifeThrowingHeld repeats every frame above 0.2.
		// The release fires only once the axis reaches 0, so values between 0 and 0.2 do neither.
		if (Input.GetAxis ("ThrowKnife_Controller" + playerExtension) > 0.2f && !isInTown) {
			knifeThrowPressedController = true;
			playerControl.OnKnifeThrowingHeld();
		}

		if (knifeThrowPressedController && !isInTown && Input.GetAxis ("ThrowKnife_Controller" + playerExtension) <= 0.0f) {
			playerControl.OnKnifeThrowingReleased();
			knifeThrowPressedController = false;
		}

		if (Input.GetButtonDown ("Reload" + playerExtension)) {
			if (!isInTown) {
				playerControl.DoReload ();
			} else {
				DoReloadActionsInTown();
			}
		}

		// While held, ActivateAlwaysLucky is called every frame, through the Player's
		// CharacterControl rather than the cached one.
		if (Input.GetButton ("FullLuckActivate" + playerExtension)) {
			player.GetCharacterControl().ActivateAlwaysLucky();
		}

		if (Input.GetButtonDown ("Down" + playerExtension)) {
			downPressedKeyboard = true;
			playerControl.DoDuck();
		}

		// Down is also read as an axis. Above 0.6 it calls DoDuck every frame while held. The
		// controller flag ends ducking once the axis returns to 0 or below, while the keyboard
		// flag waits for the button release.
		if (Input.GetAxis ("Down" + playerExtension) > 0.6) {
			downPressedController = true;
			playerControl.DoDuck();
		}

		if (downPressedKeyboard && Input.GetButtonUp ("Down" + playerExtension)) {
			playerControl.OnDuckingDone ();
			downPressedKeyboard = false;
		}

		if (downPressedController && Input.GetAxis ("Down" + playerExtension) <= 0) {
			playerControl.OnDuckingDone ();
			downPressedController = false;
		}
	}

	private void DoSpecialItemActionsInTown() {
		switch (actionState) {
		case ActionState.ATVILLAGEOBJECT: {
			GetComponent<PlayerVilageObjectActionComponent>().DoSpecialItemAction();
			break;
		}
		default:
			break;
		}
	}

	private void DoReloadActionsInTown() {
		switch (actionState) {
		case ActionState.ATVILLAGEOBJECT: {
			GetComponent<PlayerVilageObjectActionComponent>().DoReloadAction();
			break;
		}
		default:
			break;
		}
	}

	/// <summary>
	/// At a door or in NORMAL, Shoot does nothing here, because doors use DoorEnter. Talking also
	/// stops the character, and the piano runs the village-object action plus the playing call.
	/// </summary>
	private void DoActionsOnInTown() {
		switch (actionState) {
		case ActionState.ATSHOP :
		{
			GetComponent<PlayerShopComponent>().BuyShopItem();
			break;
		}
		case ActionState.ATGAMBLER:
		{
			GetComponent<PlayerGambleComponent>().ActivateGambling();
			break;
		}
		case ActionState.ATCARTPUSH:
		{
			GetComponent<PlayerPushCartComponent>().PushCart();
			break;
		}
		case ActionState.ATVILLAGER:
		{
			GetComponent<PlayerTalkComponent>().TalkToVillager();
			playerControl.StandStill();
			break;
		}
		case ActionState.ATPIANO :
		{
			GetComponent<PlayerVilageObjectActionComponent>().DoAction();
			playerControl.DoPlayPiano();
			break;
		}
		case ActionState.ATVILLAGEOBJECT: {
			GetComponent<PlayerVilageObjectActionComponent>().DoAction();
			break;
		}
		}
	}

	/// <summary>
	/// Ends walking on BodyControl, which keeps the duck speed while ducking.
	/// </summary>
	private void OnDoneWalking() {
		bodyControl.OnWalkingDone ();
	}

	/// <summary>
	/// A disabled component gets no Update calls, so no input is read until resume.
	/// </summary>
	public override void OnPauseGame() {
		enabled = false;
	}

	public override void OnResumeGame() {
		enabled = true;
	}

	public void SetInTown(bool inTown) {
		isInTown = inTown;
	}

	public void SetAtVillager() {
		actionState = ActionState.ATVILLAGER;
		SceneUtils.FindObject<PressActionDisplay> ().Show ("Talk", false);
	}

	public void SetAtVillageObject() {
		actionState = ActionState.ATVILLAGEOBJECT;
		SceneUtils.FindObject<PressActionDisplay> ().Show ("", false);
	}

	public void SetAtDoor() {
		actionState = ActionState.ATDOOR;
		SceneUtils.FindObject<PressActionDisplay> ().Show ("Enter", true);
	}

	/// <summary>
	/// Shares the village-object state, so Shoot runs the same DoAction; only the prompt differs.
	/// </summary>
	public void SetAtWantedPoster() {
		actionState = ActionState.ATVILLAGEOBJECT;
		SceneUtils.FindObject<PressActionDisplay> ().Show ("Read", false);
	}

	public void SetAtPiano() {
		actionState = ActionState.ATPIANO;
		SceneUtils.FindObject<PressActionDisplay> ().Show ("Play", false);
	}

	public void SetNormalActionState() {
		actionState = ActionState.NORMAL;
		SceneUtils.FindObject<PressActionDisplay> ().Hide();
	}

	public void SetAtGambler() {
		actionState = ActionState.ATGAMBLER;
		SceneUtils.FindObject<PressActionDisplay> ().Show ("Gamble", false);
	}

	public void SetAtPushingCart() {
		actionState = ActionState.ATCARTPUSH;
		SceneUtils.FindObject<PressActionDisplay> ().Show ("Push Cart", false);
	}

	public void SetAtShop() {
		actionState = ActionState.ATSHOP;
		SceneUtils.FindObject<PressActionDisplay> ().Show ("Buy", false);
	}

	public bool IsAtDoor() {
		return actionState == ActionState.ATDOOR;
	}
}
