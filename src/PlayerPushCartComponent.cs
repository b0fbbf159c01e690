/*
 * Records the push-cart listener in reach, and switches player input between the pushing-cart and
 * normal action states as the player enters or leaves it.
 */
using UnityEngine;

public class PlayerPushCartComponent : PlayerActionComponent {

	private PushCartPushListener pushCartPushListener;
	
	private Transform originalParent;
	
	//Functions
	private void Update () {
		
	}

	public void PushCart () {
	}

	public void CannotPushCart () {
		pushCartPushListener = null;
		playerInputComponent.SetNormalActionState();
	}
	
	public void CanPushCart (PushCartPushListener pushCartPushListener) {
		this.pushCartPushListener = pushCartPushListener;
		playerInputComponent.SetAtPushingCart();
	}
}
