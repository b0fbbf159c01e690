using UnityEngine;

/// <summary>
/// Base of what is used or thrown as a special item, by the player or an enemy. The user calls
/// Start by hand, sets the direction and owner, and calls DoAction.
/// </summary>
public abstract class SpecialItem : DispatchBehaviour {

	//State
	protected float directionX = 1;
	protected bool isOwnedByPlayer = true;

	//Base functions
	public virtual void Start () {
	}

	//Functions
	/// <summary>
	/// Does nothing here: an item thrown by ThrowInArcComponent needs no action of its own.
	/// </summary>
	public virtual void DoAction (GameObject sourceGameObject = null) {
	}

	/// <summary>
	/// Tells the listeners, such as the player's SpecialItemComponent, that a use is over.
	/// </summary>
	protected void OnSpecialItemUsed () {
		DispatchMessage("OnSpecialItemUsed", this);
	}

	//Getters & Setters
	/// <summary>
	/// Its sign is the direction: 1 is right, -1 is left.
	/// </summary>
	public void SetDirectionX (float directionX) {
		this.directionX = directionX;
	}

	public void SetOwnedByPlayer (bool isOwnedByPlayer) {
		this.isOwnedByPlayer = isOwnedByPlayer;
	}

	public bool IsOwnedByPlayer () {
		return isOwnedByPlayer;
	}
}
