using UnityEngine;

/// <summary>
/// A bullet: Fire sends it off the way it points at firePower, by its rigidbody's velocity. An enemy
/// it enters takes a hit at the bullet's height and the bullet is gone. Luck applied to it shows
/// luckyBullet in place of normalBullet.
/// </summary>
public class Bullet : LuckObject
{
	public SpriteRenderer normalBullet;
	public SpriteRenderer luckyBullet;

	protected bool isFired;
	protected bool isLuckApplied;

	public void Fire(float firePower)
	{
		rigidbody.velocity = transform.right * firePower;
		isFired = true;
	}

	/// <summary>
	/// Applies luck without a roll: the bullet was lucky before it left the gun.
	/// </summary>
	public void MakeLucky()
	{
		OnLuckApplied();
	}

	protected override void OnLuckApplied()
	{
		isLuckApplied = true;
		normalBullet.enabled = false;
		luckyBullet.enabled = true;
		base.OnLuckApplied();
	}

	public virtual void OnTriggerEnter(Collider coll)
	{
		Enemy enemy = coll.gameObject.GetComponent<Enemy>();
		if (enemy)
		{
			enemy.OnHit(transform.position.y);
			Destroy(gameObject);
		}
	}
}
