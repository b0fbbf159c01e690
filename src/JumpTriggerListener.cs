/*
 * Forwards only colliders carrying a Bullet to listeners as OnJumpTriggerListenerTrigger.
 */
using UnityEngine;

public class JumpTriggerListener : TriggerListener {
	
	public override void OnTriggerEnter(Collider coll) {
		Bullet bullet = coll.gameObject.GetComponent<Bullet>();
		if (bullet) {
			DispatchMessage("OnJumpTriggerListenerTrigger", coll);
		}
	}
}
