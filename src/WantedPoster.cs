/*
 * Runs a three-step interaction with a wanted poster: the first action grows a large copy from a
 * tiny scale, the second flips it, and the third hides it and dispatches OnPosterTaken.
 * wantedPosterState advances only in the iTween callbacks OnGrown and OnFlipped, which also update
 * the prompt. Every step turns off the sheriff's talk trigger and player input and puts the
 * character into talking, and the last step restores all three.
 */
using UnityEngine;

public class WantedPoster : VillageActionObject {
	
	public UnityEngine.SpriteRenderer wantedPosterInUI;	
	public GameObject bigWantedPoster;

	public float growFromScale = 0.001f;
	public float growTime = .5f;
	public float flipTime = .1f;
	
	private enum WantedPosterState {
		ON_WALL,
		GROWING,
		FULL_SIZE,
		FLIPPED
	}
	
	/// <summary>
	/// The state starts at ON_WALL, the enum's default value.
	/// </summary>
	private WantedPosterState wantedPosterState;
	private SoundObject turnPosterSound, takePosterSound, hidePosterSound;
	
	void Start () {
		takePosterSound = transform.Find("Sounds/TakePoster").GetComponent<SoundObject>();
		turnPosterSound = transform.Find("Sounds/TurnPoster").GetComponent<SoundObject>();
	}
	
	void Update () {
		// Once the poster has left the wall, pressing Shoot also advances it.
		if(wantedPosterState != WantedPosterState.ON_WALL && Input.GetButtonDown("Shoot")) {
			DoAction();
		}
	}
	
	public override void DoAction () {
		// This is done to prevent the extra talk with the sherrif, :) we've made a nice sherrif don't we? :P
		SceneUtils.FindObject<Sherrif>().GetTalkTrigger().collider.enabled = false;

		SceneUtils.FindObject<Player>().GetCharacterControl().OnTalking();
		SceneUtils.FindObject<PlayerInputComponent>().enabled = false;

		switch (wantedPosterState) {
		case WantedPosterState.ON_WALL:
			bigWantedPoster.active = true;
			takePosterSound.Play(true);

			// The poster starts at growFromScale on x and y, with z kept at 1, and tweens back to
			// its set scale over growTime; OnGrown is then called by name on this object.
			iTween.ScaleFrom(bigWantedPoster.gameObject, new ITweenBuilder()
				.SetScale(new Vector3(growFromScale, growFromScale, 1))
				.SetTime(growTime)
				.SetOnCompleteTarget(gameObject)
				.SetOnComplete("OnGrown")
				.Build());
			break;
		case WantedPosterState.FULL_SIZE:
			// A 180-degree turn about y shows the back of the poster, and the 5 on z adds a slight
			// tilt.
			iTween.RotateTo(bigWantedPoster.gameObject, new ITweenBuilder()
				.SetRotation(new Vector3(0, 180, 5))
				.SetOnCompleteTarget(gameObject)
				.SetOnComplete("OnFlipped")
				.SetTime(flipTime)
				.Build());
			turnPosterSound.Play(true);
			break;
		case WantedPosterState.FLIPPED:
			bigWantedPoster.active = false;
			SceneUtils.FindObject<PlayerInputComponent>().enabled = true;
			SceneUtils.FindObject<Sherrif>().GetTalkTrigger().collider.enabled = true;
			SceneUtils.FindObject<Player>().GetCharacterControl().OnTalkingDone();
			// WantedPosterStateSaveComponent registers for this message and marks the poster as
			// taken and saved.
			DispatchMessage("OnPosterTaken", null);
			break;
		}
	}
	
	private void OnGrown() {
		SceneUtils.FindObject<PressActionDisplay>().Show("Flip", false);
		wantedPosterState = WantedPosterState.FULL_SIZE;
	}
	
	private void OnFlipped() {
		wantedPosterState = WantedPosterState.FLIPPED;
		SceneUtils.FindObject<PressActionDisplay>().Show("Take", false);
	}
	
	protected override void OnCanDoAction (PlayerVilageObjectActionComponent playerVillageObjectActionComponent) {
		playerVillageObjectActionComponent.SetVillageActionObject(this);
		playerVillageObjectActionComponent.GetPlayerInputComponent().SetAtWantedPoster();
	}
	
	/// <summary>
	/// Deactivating the object also stops Update, so Shoot no longer advances the poster.
	/// </summary>
	public void OnTaken() {
		wantedPosterInUI.enabled = true;
		gameObject.SetActive(false);
	}
}
