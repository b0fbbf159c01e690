using UnityEngine;

/// <summary>
/// A bullet fired at the player: the player it enters takes a hit at the bullet's height and the bullet
/// is gone. Unlike the player's bullets it leaves enemies alone.
/// </summary>
public class EnemyBullet : Bullet
{
	/// <summary>
	/// Nothing to set up; public because a thrower calls it by hand before firing (MinerBossEnemy),
	/// as it does for its other thrown items.
	/// </summary>
	public void Start()
	{
	}

	public override void OnTriggerEnter(Collider coll)
	{
		Player player = coll.gameObject.GetComponent<Player>();
		if (player)
		{
			player.OnHit(transform.position.y);
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Does nothing itself; BossThrowAxe spins its sprite here.
	/// </summary>
	public virtual void FixedUpdate()
	{
	}
}
