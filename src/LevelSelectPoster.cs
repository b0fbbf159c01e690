/*
 * Loads sceneToLoad on action. isBusy allows only one load, listeners receive SaveCheckPoint with
 * 0, and after half a second the level-select flag is set before loading.
 */
using UnityEngine;

public class LevelSelectPoster : VillageActionObject {

	public Scene sceneToLoad;

	void Start () {
	
	}
	
	void Update () {
		
	}

	protected override void OnCanDoAction(PlayerVilageObjectActionComponent playerVillageObjectActionComponent) {
		base.OnCanDoAction (playerVillageObjectActionComponent);
		// The text uses the enum member's name, so renaming a Scene member changes the prompt.
		SceneUtils.FindObject<PressActionDisplay>().Show("(Re)Play " + sceneToLoad, false);
	}

	public override void DoAction () {
		if(!isBusy) {
			isBusy = true;
			DispatchMessage("SaveCheckPoint", 0);
			Invoke("LoadDelayed", .5f);
		}
	}

	private void LoadDelayed() {
		GameSettings.IS_USING_LEVELSELECT = true;
		Loader.LoadScene(sceneToLoad);
	}
}
