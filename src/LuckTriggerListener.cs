/*
 * Forwards colliders whose LuckObject type is in the inspector list as OnListenerTrigger, which
 * LuckComponent subclasses handle. Other luck objects and colliders without one are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuckTriggerListener : TriggerListener {

	public List<LuckObjectTypes> luckObjectsTypesApplicable;
	
	public override void OnTriggerEnter(Collider coll) {
		LuckObject luckObject = coll.gameObject.GetComponent<LuckObject>();
		if (luckObject) {
			if (luckObjectsTypesApplicable.Contains(luckObject.luckObjectTypes)) {
				DispatchMessage("OnListenerTrigger", coll);
			}
		}
	}
}
