/*
 * Applies the enemy's luck to luck objects flagged as not using player luck, registering itself
 * with each object before applying. It can also switch its child trigger collider off and on.
 */
using UnityEngine;

public class EnemyLuckComponent : LuckComponent {

	public override void OnListenerTrigger(Collider coll) {
		LuckObject luckObject = coll.gameObject.GetComponent<LuckObject>();
		if (luckObject && !luckObject.usesPlayerLuck) {
			luckObject.AddEventListener (gameObject);
			luckObject.ApplyLuck (GetLuck());
		}
	}

	public void DisableCollider () {
		GetComponentInChildren<TriggerListener> ().collider.enabled = false;
	}

	public void EnableCollider () {
		GetComponentInChildren<TriggerListener> ().collider.enabled = true;
	}
}
