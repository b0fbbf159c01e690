/*
 * Only a collider carrying a Player ends this walk, and DeActivate runs before the inherited
 * trigger handling.
 */
using UnityEngine;

public class DuelistLeaveTownCutSceneComponent : MoveWithBodyControlCutSceneComponent
{

	public override void OnListenerTrigger(Collider coll)
	{
		if (coll.gameObject.GetComponent<Player>())
		{
			DeActivate();
			base.OnListenerTrigger(coll);
		}
	}

}
