/*
 * Applies the player's luck only to luck objects flagged to use player luck, registering itself
 * with each object before applying.
 */
using UnityEngine;

public class PlayerLuckComponent : LuckComponent {

	public override void OnListenerTrigger(Collider coll) {
		LuckObject luckObject = coll.gameObject.GetComponent<LuckObject>();
		if (luckObject && luckObject.usesPlayerLuck) {
			luckObject.AddEventListener (gameObject);
			luckObject.ApplyLuck (GetLuck());
		}
	}
}
