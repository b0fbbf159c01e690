/*
 * Subscribes to the sherrif object in Start. Activation starts its talking and puts the player in
 * a talking state. When OnWritingDone arrives, it saves the given component, ends the player's
 * talking and ends the step.
 */
using UnityEngine;

public class WaitOnDrawingDoneCutsceneComponent : CutSceneComponent {

	public Sherrif sherrif;
	public DisableColliderSavedComponent saveComponentToSave;
	public CharacterControl playerCharacterControl;

	// Use this for initialization
	void Start () {
		this.sherrif.AddEventListener(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public override void OnActivated () {
		this.sherrif.StartTalking();
		this.playerCharacterControl.OnTalking();
	}

	public void OnWritingDone () {
		this.saveComponentToSave.Save(false);
		this.playerCharacterControl.OnTalkingDone();
		this.DeActivate();
	}
}
