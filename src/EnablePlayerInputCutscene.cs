/*
 * Turns player input back on and ends the step immediately. When flagged, it also shows every
 * UIElement in the scene and enables pausing through the game manager.
 */
using UnityEngine;

public class EnablePlayerInputCutscene : CutSceneComponent {

	public bool alsoEnablePausing;
	public bool alsoEnableUI;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void OnActivated () {
		SceneUtils.FindObject<PlayerInputComponent>().enabled = true;
		if (this.alsoEnableUI) {
			SceneUtils.FindObjects<UIElement>().ForEach((UIElement uiElement) => {
				uiElement.Show(false);
			});
		}
		if (this.alsoEnablePausing) {
			SceneUtils.FindObject<LuckyGameManager>().EnablePausing();
		}
		this.DeActivate();
	}

}
