using UnityEngine;

/// <summary>
/// The spot where the player can push a cart: entering its trigger offers the cart to his
/// PlayerPushCartComponent, leaving it withdraws it.
/// </summary>
public class PushCartPushListener : MonoBehaviour {

	void OnTriggerEnter (Collider coll) {
		PlayerPushCartComponent playerPushCartComponent = coll.gameObject.GetComponent<PlayerPushCartComponent>();
		if(playerPushCartComponent){
			playerPushCartComponent.CanPushCart(this);
		}
	}

	void OnTriggerExit (Collider coll) {
		PlayerPushCartComponent playerPushCartComponent = coll.gameObject.GetComponent<PlayerPushCartComponent>();
		if(playerPushCartComponent){
			playerPushCartComponent.CannotPushCart();
		}
	}
}
