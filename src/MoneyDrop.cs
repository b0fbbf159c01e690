using UnityEngine;

/// <summary>
/// A coin: the player who touches it gets one cash through Player.PickupLoot, which calls
/// OnPickedUp.
/// </summary>
public class MoneyDrop : Loot
{
	public override void OnTriggerEnter (Collider coll) {
		Player player = coll.gameObject.GetComponent<Player>();
		if(player) {
			player.PickupLoot(this);
		}
	}

	public void OnPickedUp () {
		Destroy(gameObject);
	}
}
