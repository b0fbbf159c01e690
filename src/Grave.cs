/*
 * Lets the player bury a carried boss for a gold reward. DoAction disables input, hands the boss
 * to the UnderTaker and clears the carried boss. It then plays a short duck, disables the trigger,
 * pays goldBarsRewarded, and saves the gold carrier, a checkpoint and this object's save
 * component. OnBurried re-enables input, clears the prompt, tells the villagers OnBossBurried and
 * fades to black, and OnFadingDone then loads the Thanks scene.
 */
using UnityEngine;

public class Grave : VillageActionObject {

	public UnderTaker underTaker;
	public int goldBarsRewarded = 1;
	private GoldBarCarrier goldBarCarrier;

	public void Awake() {
		underTaker.AddEventListener(gameObject);
		goldBarCarrier = GetComponent<GoldBarCarrier>();

		// Only villagers that exist at Awake are registered, and they receive both dispatch
		// messages.
		SceneUtils.FindObjects<Villager>().ForEach(delegate(Villager villager) {
			AddEventListener(villager.gameObject);
		});
	}

	void Update () {				
	}

	public override void DoAction () {
		CharacterControl characterControl = SceneUtils.FindObject<Player>().GetCharacterControl();
		characterControl.GetComponent<PlayerInputComponent>().enabled = false;

		underTaker.OnBossDropped(characterControl.GetCarryingBoss());

		characterControl.SetPickedUpBossName(BossNames.None);
		characterControl.DoDuck();
		// Invoke calls by method name, so renaming StopDucking silently stops the duck from
		// ending.
		Invoke("StopDucking", .3f);
		// With the trigger off the prompt cannot return, so the burial happens once.
		collider.enabled = false;
		
		SceneUtils.FindObject<Player>().IncrementGoldBarsCollected(goldBarsRewarded);
		goldBarCarrier.OnGoldBarPickedUp();
		goldBarCarrier.Save();
		SceneUtils.FindObject<LuckyGameManager>().SaveCheckPoint(5);
		GetComponent<GraveSaveComponent>().Save();
	}

	private void OnBurried() {
		CharacterControl characterControl = SceneUtils.FindObject<Player>().GetCharacterControl();
		characterControl.GetComponent<PlayerInputComponent>().enabled = true;
		
		OnCannotDoAction(characterControl.GetComponent<PlayerVilageObjectActionComponent>());
		
		DispatchBurriedMessage();

		Fading2D fading = GameObject.Find("UICamera/FullScreenFade").GetComponent<Fading2D>();
		fading.AddEventListener(gameObject);
		fading.FadeInto(Color.black, 60, FadeType.DEFAULT);
	}
	
	public void OnFadingDone() {
		Loader.LoadScene(Scene.Thanks);
	}
	
	public void DispatchJailedMessage() {
		DispatchMessage("OnBossJailed", null);
	}
	
	public void DispatchBurriedMessage() {
		DispatchMessage("OnBossBurried", null);
	}
	
	private void StopDucking() {
		CharacterControl characterControl = SceneUtils.FindObject<Player>().GetCharacterControl();
		characterControl.OnDuckingDone();
	}
	
	protected override void OnCanDoAction (PlayerVilageObjectActionComponent playerVillageObjectActionComponent) {
		playerVillageObjectActionComponent.SetVillageActionObject(this);
		playerVillageObjectActionComponent.GetPlayerInputComponent().SetAtVillageObject();
		
		SceneUtils.FindObject<PressActionDisplay>().Show("Burry", false);
	}
}
