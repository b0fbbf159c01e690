using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Dynamite thrown in an arc, spinning, that explodes on contact. Its collider then turns into the
/// blast, which hurts each enemy in it once; the dynamite is gone explosionTime later.
/// </summary>
public class Dynamite : SpecialItem {

	/// <summary>
	/// FLYING comes first, so dynamite is flying from the start until it explodes.
	/// </summary>
	public enum State {
		FLYING,
		EXPLODED
	}

	//Settings
	public Vector3 throwVelocity = new Vector3(6, 8, 0);
	public float rotationSpeed = 10;
	public int damage = 5;
	public float explosionTime = 1;

	//Components
	private Animation2D explosion;
	private SoundObject explosionSound;

	//State
	protected State state;
	protected bool isThrown;
	private List<Enemy> hitEnemies = new List<Enemy>();

	//Base functions
	public override void Start () {
		explosion = transform.Find("Explosion").GetComponent<Animation2D>();
		explosionSound = transform.Find("ExplosionSound").GetComponent<SoundObject>();
	}

	/// <summary>
	/// Spins while thrown, by rotationSpeed degrees a step, clockwise when thrown to the right.
	/// </summary>
	public virtual void FixedUpdate () {
		if (isThrown) {
			transform.Rotate(new Vector3(0, 0, -rotationSpeed * directionX));
		}
	}

	//Functions
	/// <summary>
	/// Throws it up and to the side of directionX; the use is over at once.
	/// </summary>
	public override void DoAction (GameObject sourceGameObject = null) {
		rigidbody.velocity = new Vector3(throwVelocity.x * directionX, throwVelocity.y);
		isThrown = true;
		OnSpecialItemUsed();
	}

	public void SetThrown () {
		isThrown = true;
	}

	/// <summary>
	/// Explodes on an enemy or the ground and is destroyed by a DeathBox.
	/// </summary>
	public virtual void OnCollisionEnter (Collision coll) {
		if (state == State.FLYING && (coll.gameObject.GetComponent<Enemy>() || coll.gameObject.GetComponent<Ground>())) {
			DoExplode();
		}
		if (coll.gameObject.GetComponent<DeathBox>()) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// The blast: an enemy is hurt once however often it enters. The player's body and feet are
	/// passed on as OnPlayerHit and OnPlayerFeetHit, which only enemy dynamite answers, so the
	/// player's own dynamite spares the player.
	/// </summary>
	public void OnTriggerEnter (Collider coll) {
		if (state == State.EXPLODED) {
			Enemy enemy = coll.gameObject.GetComponent<Enemy>();
			if (enemy && !hitEnemies.Contains(enemy)) {
				hitEnemies.Add(enemy);
				enemy.OnHit(enemy.transform.position.y, damage);
			}

			Player player = coll.gameObject.GetComponent<Player>();
			if (player) {
				SendMessage("OnPlayerHit", player, SendMessageOptions.DontRequireReceiver);
			}
			if (coll.gameObject.GetComponent<PlayerFeetCollider>()) {
				SendMessage("OnPlayerFeetHit", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Stops where it is, hides its sprites for the explosion and makes its collider the blast.
	/// </summary>
	protected virtual void DoExplode () {
		state = State.EXPLODED;
		isThrown = false;
		rigidbody.isKinematic = true;
		collider.isTrigger = true;

		foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>()) {
			spriteRenderer.enabled = false;
		}
		explosion.Show();
		explosion.Play(true, false, false);
		explosionSound.Play(true);

		Destroy(gameObject, explosionTime);
	}
}
