/*
 * Holds the gambler in reach and switches the input state. ActivateGambling needs CanGamble to
 * have set a gambler first.
 */
using UnityEngine;

public class PlayerGambleComponent : PlayerActionComponent {

	private Gambler gambler;
	
	//Functions
	private void Update () {

	}

	public void ActivateGambling () {
		gambler.DoAction(player);
	}

	public void CannotGamble () {
		gambler = null;
		playerInputComponent.SetNormalActionState();
	}
	
	public void CanGamble (Gambler gambler) {
		this.gambler = gambler;
		playerInputComponent.SetAtGambler();
	}
}
