/*
 * Passes the horizontal axis, suffixed with playerExtension, to Horse.DoMove each frame.
 */
using UnityEngine;

public class HorsePlayerInput : PlayerInputComponent {

	private Horse horse;
	
	public override void Awake(){
		horse = GetComponent<Horse>();
	}
	
	public override void Update () {
		horse.DoMove(Input.GetAxis("Horizontal" + playerExtension));
	}
}
