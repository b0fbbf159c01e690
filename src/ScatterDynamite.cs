/*
 * Thrown bomb that bursts in flight. DoAction launches it like its base and schedules the
 * explosion at a fraction of travelTime. Exploding releases three child mini bombs, pushed left,
 * dropped with no horizontal speed and pushed right, then destroys this object a second later.
 * Touching the player while flying also explodes it, but deals no direct hit.
 */
using UnityEngine;

public class ScatterDynamite : EnemyDynamite {

	public EnemyDynamite[] miniDynamites;

	public float percentageTraveledBeforeExplodes = 0.75f;

	public float miniDynamitesRandomMinimumPushForce = 10;
	public float miniDynamitesRandomMaximumPushForce = 10;

	public override void OnPlayerHit(Player player) {
	}

	public override void DoAction(GameObject sourceGameObject = null) {
		base.DoAction(sourceGameObject);
		// Example: travelTime 3 and a fraction of 0.75 explode it 2.25 seconds after the throw.
		Invoke("DoExplode", travelTime * percentageTraveledBeforeExplodes);
	}

	public override void OnCollisionEnter(Collision coll) {
		Player player = coll.gameObject.GetComponent<Player>();
		if (player && state == State.FLYING) {
			DoExplode();
		}
	}

	protected override void DoExplode() {
		collider.enabled = false;

		// Needs at least three mini bombs; each is unparented so it outlives this object's
		// destruction.
		miniDynamites[0].gameObject.active = true;
		miniDynamites[0].transform.parent = null;
		miniDynamites[0].rigidbody.AddForce(
			new Vector3(-Random.Range(miniDynamitesRandomMinimumPushForce, miniDynamitesRandomMaximumPushForce), 0),
			ForceMode.Impulse);
		miniDynamites[0].SetThrown();

		miniDynamites[1].gameObject.active = true;
		miniDynamites[1].transform.parent = null;
		miniDynamites[1].rigidbody.velocity = new Vector3(0, miniDynamites[1].rigidbody.velocity.y);
		miniDynamites[1].SetThrown();

		miniDynamites[2].gameObject.active = true;
		miniDynamites[2].transform.parent = null;
		miniDynamites[2].rigidbody.AddForce(new Vector3(Random.Range(
			miniDynamitesRandomMinimumPushForce, miniDynamitesRandomMaximumPushForce), 0), ForceMode.Impulse);
		miniDynamites[2].SetThrown();

		base.DoExplode();
		Invoke("DestroyThis", 1);
	}

	private void DestroyThis() {
		Destroy(gameObject);
	}
}
