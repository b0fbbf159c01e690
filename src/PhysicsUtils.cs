/*
 * Switches collision off, and back on, between two colliders or between two objects' own
 * colliders, using Physics.IgnoreCollision.
 */
using UnityEngine;

public static class PhysicsUtils
{
	public static void IgnoreCollisionBetween(Collider first, Collider second)
	{
		Physics.IgnoreCollision(first, second);
	}

	/// <summary>
	/// Between the objects' own colliders.
	/// </summary>
	public static void IgnoreCollisionBetween(GameObject first, GameObject second)
	{
		Physics.IgnoreCollision(first.collider, second.collider);
	}

	public static void RestoreCollisionBetween(Collider first, Collider second)
	{
		// Passing false makes the pair collide again after IgnoreCollisionBetween.
		Physics.IgnoreCollision(first, second, false);
	}
}
