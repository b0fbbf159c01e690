/*
 * Keeps the door the player stands at and switches input to the at-door state; EnterHouse acts
 * only while a door is held.
 */
using UnityEngine;

public class PlayerDoorComponent : PlayerActionComponent {

	private Door house;
	
	//Functions
	private void Update () {

	}

	public void EnterHouse () {
		if(house){
			house.OnEnterHouse();
		}
	}

	public void CannotEnterHouse () {
		house = null;
		playerInputComponent.SetNormalActionState();
	}
	
	public void CanEnterHouse (Door house) {
		this.house = house;
		playerInputComponent.SetAtDoor();
	}
}
