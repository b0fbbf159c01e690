using UnityEngine;

/// <summary>
/// A gold bar. Only a dropped bar can be picked up; the bars GoldBarsSpawner lays out are for show.
/// The player who picks one up counts it, and the listeners (the GoldBarCarrier that held it) get
/// OnGoldBarPickedUp.
/// </summary>
public class GoldBar : Loot
{
	public bool canBePickedUp;

	public override void OnTriggerEnter (Collider coll) {
		Player player = coll.gameObject.GetComponent<Player>();
		if(player && canBePickedUp) {
			canBePickedUp = false;
			player.IncrementGoldBarsCollected();
			DispatchMessage("OnGoldBarPickedUp");
			Destroy(gameObject);
		}
	}
}
