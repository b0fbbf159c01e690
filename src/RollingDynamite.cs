/*
 * Bomb that rolls along the ground instead of being lobbed. SetRollTarget or RollToPlayer fixes
 * the direction and destination, and DoAction starts the roll. FixedUpdate stops it near the
 * destination, swaps its sprites to standing and explodes it half a second later. Exploding after
 * a completed roll breaks the target ground.
 */
using UnityEngine;

public class RollingDynamite : EnemyDynamite {

	public float rollSpeed = 3;

	private BreakableGround rollTarget;
	private bool isRolling;
	private float rollDirection;
	private Vector3 rollDestination;

	public override void DoAction(GameObject sourceGameObject = null) {
		isRolling = true;
	}

	public void RollToPlayer() {
		Player player = SceneUtils.FindObject<Player>();
		rollDirection = (int)MathUtils.GetHorizontalDirection(player.transform.position, transform.position);
		rollDestination = player.transform.position;
	}

	public void SetRollTarget(BreakableGround rollTarget) {
		this.rollTarget = rollTarget;
		rollDirection = (int)MathUtils.GetHorizontalDirection(rollTarget.transform.position, transform.position);
		rollDestination = rollTarget.transform.position;
	}

	public override void FixedUpdate() {
		if (isRolling) {
			rigidbody.velocity = new Vector3(rollDirection * rollSpeed, rigidbody.velocity.y);
			transform.Rotate(new Vector3(0, 0, rigidbody.rotation.z + rotationSpeed));

			// Arrival is checked on x only, within 0.2 units; the y velocity is left to gravity
			// throughout.
			if (Mathf.Abs(rollDestination.x - transform.position.x) < 0.2f) {
				rigidbody.velocity = new Vector3(0, rigidbody.velocity.y);
				isRolling = false;
				OnRollingDone();
				Invoke("DoExplode", 0.5f);
			}
		}
	}

	private void OnRollingDone() {
		transform.Find("standing").GetComponent<SpriteRenderer>().enabled = true;
		transform.Find("rolling").GetComponent<SpriteRenderer>().enabled = false;
	}

	protected override void DoExplode() {
		base.DoExplode();
		// A player contact during the roll explodes the bomb without breaking the ground, because
		// isRolling is still true; bombs sent by RollToPlayer have no rollTarget.
		if (rollTarget && !isRolling) {
			rollTarget.DoBreak();
		}
    }

	public override void OnCollisionEnter(Collision coll) {
		DeathBox deathBox = coll.gameObject.GetComponent<DeathBox>();
		
		if (deathBox) {
			Destroy(gameObject);
		}

		Player player = coll.gameObject.GetComponent<Player>();
		if (player) {
			DoExplode();
		}
	}
}
