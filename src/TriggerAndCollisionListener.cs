using UnityEngine;

/// <summary>
/// Passes on both what enters its trigger (OnListenerTrigger) and what collides with it
/// (OnListenerCollision). Not a TriggerListener, so lookups of those do not find it.
/// </summary>
public class TriggerAndCollisionListener : DispatchBehaviour
{
	public void OnTriggerEnter(Collider coll)
	{
		DispatchMessage("OnListenerTrigger", coll);
	}

	public void OnCollisionEnter(Collision coll)
	{
		DispatchMessage("OnListenerCollision", coll);
	}
}
