/*
 * Enemy bomb lobbed at a target transform: SetTarget must come before DoAction, which sets the
 * launch velocity. Player or ground contact then explodes it, a death box destroys it, and a
 * player hit deals one damage at most once.
 */
using UnityEngine;

public class EnemyDynamite : Dynamite {

	protected bool hasHitPlayer;
	protected Transform target;

	public float flyTime = 2;
	public float travelTime = 3;

	public virtual void OnPlayerHit(Player player) {
		if (!hasHitPlayer) {
			hasHitPlayer = true;
			player.OnHit(transform.position.y, 1);
		}
	}

	public virtual void OnPlayerFeetHit() {
		if (!hasHitPlayer) {
			hasHitPlayer = true;
			SceneUtils.FindObject<Player>().OnHit(transform.position.y, 1);
		}
	}
	
	public override void DoAction(GameObject sourceGameObject = null) {
		Vector3 velo = Vector3.zero;
		Vector2 distance = target.position - transform.position;
		velo.x =distance.x / travelTime;
		// Vertical launch speed that reaches the target height after flyTime under gravity; for
		// example dy 0, gravity -9.81 and flyTime 2 give (0 + 19.62) / 2 = 9.81.
		velo.y = (distance.y - 0.5f * Physics.gravity.y * flyTime * flyTime) / flyTime;
		rigidbody.velocity = velo;
		isThrown = true;
	}

	public void SetTarget(Transform target) {
		this.target = target;
	}

	public override void OnCollisionEnter(Collision coll) {
		Ground ground = coll.gameObject.GetComponent<Ground>();
		Player player = coll.gameObject.GetComponent<Player>();
		if (player) {
			DoExplode();
		}
		if (ground) {
			DoExplode();
		}
		DeathBox deathBox = coll.gameObject.GetComponent<DeathBox>();
		
		if (deathBox) {
			Destroy(gameObject);
		}
	}
}
