/*
 * Forwards only colliders carrying a Bullet to listeners as OnDuckTriggerListenerTrigger.
 */
using UnityEngine;

public class DuckTriggerListener : TriggerListener {
	
	public override void OnTriggerEnter(Collider coll) {
		Bullet bullet = coll.gameObject.GetComponent<Bullet>();
		if (bullet) {
			DispatchMessage("OnDuckTriggerListenerTrigger", coll);
		}
	}
}
