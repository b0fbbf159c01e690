using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Collects the spent shells of the shots (AddBulletShell, also sent as a message by the shoot
/// components) and drops them all at once from its position when the gun is emptied.
/// </summary>
public class BulletShellSpawner : MonoBehaviour
{
	public GameObject bulletShell;
	public GameObject luckyBulletShell;

	private List<bool> bulletShells = new List<bool>();

	public void AddBulletShell(bool isLuckyBullet)
	{
		bulletShells.Add(isLuckyBullet);
	}

	public void SpawnBulletShells()
	{
		foreach (bool isLuckyBullet in bulletShells)
		{
			Instantiate(isLuckyBullet ? luckyBulletShell : bulletShell, transform.position, Quaternion.identity);
		}
		bulletShells.Clear();
	}
}
