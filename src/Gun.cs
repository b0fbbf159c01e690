using UnityEngine;

/// <summary>
/// Fires bulletPrefab from its own position the way it points, turned by a random angle of up to
/// recoilAngle either way. A special recoil (smoke, rage) takes the place of the set one until
/// OnSpecialRecoilDone.
/// </summary>
public class Gun : MonoBehaviour
{
	public Bullet bulletPrefab;
	public float firePower = 10;
	public float recoilAngle = 0;

	private float originalRecoilAngle;

	void Awake()
	{
		originalRecoilAngle = recoilAngle;
	}

	public Bullet Shoot()
	{
		Quaternion recoil = Quaternion.Euler(0, 0, Random.Range(-recoilAngle, recoilAngle));
		Bullet bullet = (Bullet)Instantiate(bulletPrefab, transform.position, transform.rotation * recoil);
		bullet.Fire(firePower);
		return bullet;
	}

	public void SetSpecialRecoil(float newRecoilAngle)
	{
		recoilAngle = newRecoilAngle;
	}

	public void OnSpecialRecoilDone()
	{
		recoilAngle = originalRecoilAngle;
	}
}
