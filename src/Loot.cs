using UnityEngine;

/// <summary>
/// Base for everything that drops and is picked up. OnDrop throws it up with a random sideways
/// push, so several drops from one point scatter; subclasses pick themselves up in OnTriggerEnter.
/// </summary>
public class Loot : DispatchBehaviour
{
	public Vector2 dropForce = new Vector2(2.0f, 5.0f);

	public virtual void OnDrop () {
		rigidbody.AddForce(new Vector3(Random.Range(-dropForce.x, dropForce.x), dropForce.y, 0.0f), ForceMode.Impulse);
	}

	public virtual void OnTriggerEnter (Collider coll) {
	}
}
