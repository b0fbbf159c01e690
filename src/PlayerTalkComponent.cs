/*
 * Starts a conversation with the villager in reach and disables player input until the villager
 * reports OnStopTalking back through its event listener.
 */
using UnityEngine;

public class PlayerTalkComponent : PlayerActionComponent {

	private Villager villager;
	
	//Functions
	private void Update () {

	}
	
	//Player components
	public void TalkToVillager () {
		// isBusy blocks a second start while a conversation runs; only OnStopTalking clears it.
		if(villager && villager.CanTalk() && !isBusy){
			isBusy = true;
			villager.StartTalking();
			villager.AddEventListener(gameObject);

			playerInputComponent.enabled = false;

			GetComponent<CharacterControl>().OnTalking();
		}
	}

	public void OnStopTalking (Villager villager) {
		isBusy = false;
		// Uses the villager passed by the event rather than the stored field, which
		// CannotTalkToVillager can set to null.
		villager.RemoveEventListener(gameObject);
		playerInputComponent.enabled = true;

		GetComponent<CharacterControl>().OnTalkingDone();
	}


	public void CannotTalkToVillager () {
		villager = null;
		playerInputComponent.SetNormalActionState();
	}
	
	public void CanTalkToVillager (Villager villager) {
		this.villager = villager;
		playerInputComponent.SetAtVillager();
	}

}
