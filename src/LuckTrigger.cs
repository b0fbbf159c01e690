using UnityEngine;

/// <summary>
/// A trigger that forwards whatever enters it, like every TriggerListener, and rolls the player's
/// luck when the player enters: bad luck is sent to the listeners as OnUnLuckTriggered.
/// </summary>
public class LuckTrigger : TriggerListener
{
	public override void OnTriggerEnter (Collider coll) {
		base.OnTriggerEnter(coll);

		Player player = coll.gameObject.GetComponent<Player>();
		if(player && LuckUtil.AssertWhichLuckTypeWillBeApplied(player.GetLuck()) == LuckTypes.UNLUCKY) {
			DispatchMessage("OnUnLuckTriggered");
		}
	}
}
