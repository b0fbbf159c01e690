using UnityEngine;

/// <summary>
/// A place to gamble by shooting, such as the slot machine: the player entering its trigger can gamble,
/// and then in town Shoot fires his gun (SlotMachine takes the player leaving).
/// </summary>
public class Gambler : MonoBehaviour {

	public void OnTriggerEnter (Collider coll) {
		PlayerGambleComponent playerGambleComponent = coll.gameObject.GetComponent<PlayerGambleComponent>();
		if(playerGambleComponent){
			playerGambleComponent.CanGamble(this);
		}
	}

	public void DoAction (Player player) {
		player.GetCharacterControl().DoShoot();
	}
}
