using UnityEngine;

/// <summary>
/// The player's revolver bullet. When luck is applied it turns, at the same speed, towards the vital
/// point of the nearest enemy ahead of it; with none ahead it flies on.
/// </summary>
public class PlayerBullet : Bullet
{
	protected override void OnLuckApplied()
	{
		base.OnLuckApplied();

		Transform target = null;
		foreach (Enemy enemy in SceneUtils.FindObjects<Enemy>())
		{
			Transform vitalPoint = enemy.GetVitalPoint();
			if (vitalPoint && (vitalPoint.position.x - transform.position.x) * rigidbody.velocity.x > 0
				&& (!target || Vector3.Distance(vitalPoint.position, transform.position) < Vector3.Distance(target.position, transform.position)))
			{
				target = vitalPoint;
			}
		}

		if (target)
		{
			rigidbody.velocity = MathUtils.CalculateDirection(target.position, transform.position) * rigidbody.velocity.magnitude;
		}
	}
}
