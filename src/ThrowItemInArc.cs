using UnityEngine;

/// <summary>
/// A thrown item, such as an axe, set flying by its ThrowInArcComponent. It spins the way it was
/// thrown, hurts the player when an enemy threw it, and is gone when it hits the player or the
/// ground.
/// </summary>
public class ThrowItemInArc : SpecialItem {

	public float rotationSpeed = 10;

	private void FixedUpdate () {
		transform.Rotate(new Vector3(0, 0, -rotationSpeed * directionX));
	}

	public void OnCollisionEnter (Collision coll) {
		Player player = coll.gameObject.GetComponent<Player>();
		if (player && !isOwnedByPlayer) {
			player.OnHit(transform.position.y);
		}
		if (player || coll.gameObject.GetComponent<Ground>()) {
			Destroy(gameObject);
		}
	}
}
