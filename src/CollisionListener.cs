using UnityEngine;

/// <summary>
/// Passes every collision with its object on to its listeners as OnListenerCollision.
/// </summary>
public class CollisionListener : DispatchBehaviour
{
	public void OnCollisionEnter(Collision coll)
	{
		DispatchMessage("OnListenerCollision", coll);
	}
}
