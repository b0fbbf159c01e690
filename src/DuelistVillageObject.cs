/*
 * Offers a duel when the player enters the trigger and can play the talk animation: a "Duel!"
 * prompt and the walk-by text appear, and leaving the trigger hides both. Accepting sets isBusy,
 * swaps to the accepted text, dispatches OnResetDuelistDeath and starts a cut scene. When that cut
 * scene reports it is done, duelSceneToLoad is loaded.
 */
using UnityEngine;

public class DuelistVillageObject : VillageActionObject {

	public Scene duelSceneToLoad;

	public CutSceneManager duelistRunOutOfTurnCutScene;
	
	public GameObject textOnPlayerWalkBy;
	public GameObject textOnDuelAccepted;

	void Start () {
	}
	
	void Update () {
				
	}
	
	protected override void OnCanDoAction(PlayerVilageObjectActionComponent playerVillageObjectActionComponent) {
		CharacterControl characterControl = playerVillageObjectActionComponent.GetComponent<CharacterControl>();
		// isBusy stays true once a duel is accepted, so the prompt cannot come back while the cut
		// scene runs.
		if(characterControl.CanPlayTalkAnimation() && !isBusy) {
			base.OnCanDoAction(playerVillageObjectActionComponent);
			SceneUtils.FindObject<PressActionDisplay>().Show("Duel!", false);
			textOnPlayerWalkBy.active = true;
		}
	}
	
	public override void DoAction () {
		Player player = SceneUtils.FindObject<Player>();
		if(player.GetCharacterControl().CanPlayTalkAnimation() && !isBusy) {
			isBusy = true;
			textOnPlayerWalkBy.active = false;
			textOnDuelAccepted.active = true;
			DispatchMessage("OnResetDuelistDeath", null);
			duelistRunOutOfTurnCutScene.StartCutScene(true);
			// OnCutSceneManagerDone below receives the finish and loads the duel scene.
			duelistRunOutOfTurnCutScene.AddEventListener(gameObject);
		}
	}

	public void OnCutSceneManagerDone(CutSceneManager cutSceneManager) {
		Loader.LoadSceneQuickly(duelSceneToLoad);
	}
	
	protected override void OnCannotDoAction(PlayerVilageObjectActionComponent playerVillageObjectActionComponent) {
		base.OnCannotDoAction(playerVillageObjectActionComponent);
		SceneUtils.FindObject<PressActionDisplay>().Hide();
		textOnPlayerWalkBy.active = false;
	}
}
