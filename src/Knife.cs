using UnityEngine;

/// <summary>
/// The thrown knife. DoAction pushes it off sideways with throwDistance; flying, it sticks into the
/// first enemy (a knife hit, when it is the player's) or ground it enters, and a knife of an enemy
/// hits the player. Stuck in an enemy it listens to it and drops out on "OnUnstuckKnife" or before
/// the enemy is removed. Once it no longer flies, the player entering it picks it up:
/// "OnKnifePickedUp" goes to the listeners (KnifeThrowComponent) with this knife.
/// </summary>
public class Knife : SpecialItem
{
	public float throwDistance;
	/// <summary>
	/// Turned off by the duck while it carries the knife.
	/// </summary>
	public Collider normalCollider;

	private bool isFlying;
	private Enemy stuckInEnemy;

	public override void DoAction(GameObject sourceGameObject = null)
	{
		rigidbody.AddForce(new Vector3(directionX * throwDistance, 0, 0), ForceMode.Impulse);
		isFlying = true;
	}

	public void OnTriggerEnter(Collider coll)
	{
		Enemy enemy = coll.gameObject.GetComponent<Enemy>();
		Player player = coll.gameObject.GetComponent<Player>();

		if (!isFlying)
		{
			if (player)
			{
				DispatchMessage("OnKnifePickedUp", gameObject);
			}
		}
		else if (IsOwnedByPlayer() && enemy)
		{
			enemy.OnKnifeHit(transform.position.y);
			stuckInEnemy = enemy;
			enemy.AddEventListener(gameObject);
			Stick(enemy.transform);
		}
		else if (!IsOwnedByPlayer() && player)
		{
			player.OnHit(transform.position.y);
			Destroy(gameObject);
		}
		else if (coll.gameObject.GetComponent<Ground>())
		{
			Stick(null);
		}
	}

	private void Stick(Transform newParent)
	{
		isFlying = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = true;
		transform.parent = newParent;
	}

	/// <summary>
	/// Falls out of the enemy, and sticks into the ground it falls onto.
	/// </summary>
	public void OnUnstuckKnife()
	{
		stuckInEnemy.RemoveEventListener(gameObject);
		transform.parent = null;
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
		isFlying = true;
	}

	/// <summary>
	/// An enemy is removed with its children, so the knife drops out first.
	/// </summary>
	public void OnBeforeEnemyDies()
	{
		OnUnstuckKnife();
	}

	/// <summary>
	/// The duck let go of it: it no longer flies and can be picked up.
	/// </summary>
	public void UnSetBeingRetrieved()
	{
		isFlying = false;
	}
}
