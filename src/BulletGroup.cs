using UnityEngine;

/// <summary>
/// A spread of bullets fired together (the shotgun's), each the way it points.
/// </summary>
public class BulletGroup : MonoBehaviour
{
	public void FireBullets(float firePower)
	{
		foreach (Bullet bullet in GetComponentsInChildren<Bullet>())
		{
			bullet.Fire(firePower);
		}
	}
}
