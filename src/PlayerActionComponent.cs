/*
 * Base for player action components. It caches the input component and Player at Start and keeps a
 * busy flag for subclasses.
 */
using UnityEngine;

public class PlayerActionComponent : DispatchBehaviour {

	protected PlayerInputComponent playerInputComponent;
	protected Player player;

	protected bool isBusy = false;

	// This acts as the constructor for this class
	void Start () {
		playerInputComponent = GetComponent<PlayerInputComponent> ();
		player = GetComponent<Player> ();
	}
}
