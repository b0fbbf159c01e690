using UnityEngine;

/// <summary>
/// A point of luck. The player who touches it sets the arm as its target and starts the move; it
/// then flies to the arm and, on arrival, sends OnLuckPickedUp with itself to its listeners, the
/// player's luck component among them.
/// </summary>
public class LuckyPickup : Loot
{
	public float moveToArmSpeed = 10.0f;

	private Transform moveTarget;
	private bool isMovingToArm;

	public override void OnTriggerEnter (Collider coll) {
		Player player = coll.gameObject.GetComponent<Player>();
		if(player) {
			player.PickupLuck(this);
		}
	}

	public void SetMoveTarget (Transform moveTarget) {
		this.moveTarget = moveTarget;
	}

	/// <summary>
	/// The trigger is switched off so the pickup is taken once, and physics so it follows the arm.
	/// </summary>
	public void DoMoveToArm () {
		collider.enabled = false;
		rigidbody.isKinematic = true;
		isMovingToArm = true;
	}

	void Update () {
		if(isMovingToArm) {
			transform.position = Vector3.MoveTowards(transform.position, moveTarget.position, moveToArmSpeed * Time.deltaTime);

			if(transform.position == moveTarget.position) {
				isMovingToArm = false;
				DispatchMessage("OnLuckPickedUp", this);
			}
		}
	}
}
