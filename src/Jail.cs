/*
 * Lets the player throw a carried boss into jail for a gold reward. DoAction disables input, shows
 * bossInJail, clears the carried boss, ducks briefly and disables the trigger. It then pays gold,
 * saves the gold carrier, a checkpoint and the save component, and plays the jail animation.
 * OnJailClosed re-enables input, tells the villagers OnBossJailed and fades to black, and
 * OnFadingDone then loads the Thanks scene. When isUsed is false, Start schedules nothing and
 * OnJailClosed and both dispatch methods do nothing.
 */
using UnityEngine;

public class Jail : VillageActionObject {

	public int goldBarsRewarded = 1;
	public GameObject bossInJail;
	public bool isUsed = true;

	private GoldBarCarrier goldBarCarrier;

	public void Awake() {
		SceneUtils.FindObjects<Villager>().ForEach(delegate(Villager villager) {
			AddEventListener(villager.gameObject);
		});
	}

	void Start () {
		goldBarCarrier = GetComponent<GoldBarCarrier>();
		// Player is actually still walking to the jail, but we still want to display some nice animations,
		//  Doing it a delayed fix this issue pretty simply.
		if(isUsed)
			Invoke("DelayedStart", .6f);
	}

	private void DelayedStart() {
		// The jail shuts itself unless the player carries a living boss; for example, a player
		// arriving empty-handed finds the trigger off and the animation playing.
		if(SceneUtils.FindObject<Player>().GetCharacterControl().IsCarryingDeadBoss() || !SceneUtils.FindObject<Player>().GetCharacterControl().IsCarryingBoss()) {
			collider.enabled = false;
			animation.Play();
		}
	}
	
	void Update () {				
	}

	public override void DoAction () {
		CharacterControl characterControl = SceneUtils.FindObject<Player>().GetCharacterControl();
		characterControl.GetComponent<PlayerInputComponent>().enabled = false;
		bossInJail.active = true;
		characterControl.SetPickedUpBossName(BossNames.None);
		characterControl.DoDuck();
		Invoke("StopDucking", .3f);
		collider.enabled = false;
		// This clears the player's action state right away, instead of waiting for the player to
		// leave the trigger.
		OnCannotDoAction(characterControl.GetComponent<PlayerVilageObjectActionComponent>());
		SceneUtils.FindObject<Player>().IncrementGoldBarsCollected(goldBarsRewarded);
		goldBarCarrier.OnGoldBarPickedUp();
		goldBarCarrier.Save();
		SceneUtils.FindObject<LuckyGameManager>().SaveCheckPoint(0);
		GetComponent<JailSaveComponent>().Save();
		animation.Play();
		
	}
	
	private void StopDucking() {
		CharacterControl characterControl = SceneUtils.FindObject<Player>().GetCharacterControl();
		characterControl.OnDuckingDone();
	}

	public void OnJailClosed() {
		// The fade and scene change happen only once a boss has been shown in the jail, not when
		// the jail shuts on its own.
		if(bossInJail.active && isUsed) {
			CharacterControl characterControl = SceneUtils.FindObject<Player>().GetCharacterControl();
			characterControl.GetComponent<PlayerInputComponent>().enabled = true;
			DispatchJailedMessage();
			Fading2D fading = GameObject.Find("UICamera/FullScreenFade").GetComponent<Fading2D>();
			fading.AddEventListener(gameObject);
			fading.FadeInto(Color.black, 60, FadeType.DEFAULT);
		}
	}
	
	public void OnFadingDone() {
		Loader.LoadScene(Scene.Thanks);
	}
	
	public void DispatchJailedMessage() {
		if(isUsed)
			DispatchMessage("OnBossJailed", null);
	}
	
	public void DispatchBurriedMessage() {
		if(isUsed)
			DispatchMessage("OnBossBurried", null);
	}
	
	protected override void OnCanDoAction (PlayerVilageObjectActionComponent playerVillageObjectActionComponent) {
		playerVillageObjectActionComponent.SetVillageActionObject(this);
		playerVillageObjectActionComponent.GetPlayerInputComponent().SetAtVillageObject();
		
		SceneUtils.FindObject<PressActionDisplay>().Show("Throw in Jail", false);
	}
}
