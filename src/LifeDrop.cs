using UnityEngine;

/// <summary>
/// An extra life: the player who touches it gains a life and removes the drop.
/// </summary>
public class LifeDrop : Loot
{
	public override void OnTriggerEnter (Collider coll) {
		Player player = coll.gameObject.GetComponent<Player>();
		if(player) {
			player.PickupLife(gameObject);
		}
	}
}
