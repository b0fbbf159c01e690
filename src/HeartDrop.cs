using UnityEngine;

/// <summary>
/// A heart: the player who touches it sends it to the HeartContainer, which gives the heart back
/// and removes the drop.
/// </summary>
public class HeartDrop : Loot
{
	public override void OnTriggerEnter (Collider coll) {
		Player player = coll.gameObject.GetComponent<Player>();
		if(player) {
			player.PickupHeart(this);
		}
	}
}
