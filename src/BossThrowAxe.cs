/*
 * Enemy projectile whose sprite spins while fired and which reports every collision or trigger
 * contact as OnAxeHit; FireUp turns it a quarter turn and flags it as able to hit the ceiling.
 */
using UnityEngine;

public class BossThrowAxe : EnemyBullet {

	public float rotationSpeed = 2;

	private bool canHitCeiling;

	public void FireUp(float firePower) {
		transform.Rotate(new Vector3(0, 0, 90));
		canHitCeiling = true;
		Fire(firePower);
	}

	public void OnCollisionEnter(Collision coll) {
		DispatchMessage("OnAxeHit", coll.gameObject);
	}

	public override void OnTriggerEnter(Collider coll) {
		base.OnTriggerEnter(coll);
		DispatchMessage("OnAxeHit", coll.gameObject);
	}

	public override void FixedUpdate() {
		base.FixedUpdate();

		if (isFired) {
		
			SpriteRenderer renderer = !isLuckApplied ? normalBullet : luckyBullet;
			// The int cast truncates, so only an exactly horizontal heading spins by x; any other
			// heading, such as after FireUp, spins by y.
			if ((int)Mathf.Abs(transform.right.x) > 0) {
				renderer.transform.Rotate(new Vector3(0, 0, rotationSpeed * transform.right.x));
			} else {
				renderer.transform.Rotate(new Vector3(0, 0, rotationSpeed * transform.right.y));
			}
		}
	}

	public bool CanHitCeiling() {
		return canHitCeiling;
	}

}
