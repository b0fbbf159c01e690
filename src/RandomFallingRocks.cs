using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rock rain of the miner boss: while it rains, every spawnTimeout seconds it drops the asked number
/// of rocks at random x within spawnWidth around it, at its own height. The rocks fall by their own
/// rigidbodies; a rock that hurts the player carries an EnemyBullet.
/// </summary>
public class RandomFallingRocks : MonoBehaviour
{
	public GameObject rockPrefab;
	public float spawnWidth = 10f;
	public float spawnTimeout = 0.5f;

	private int amountOfRocks;
	private List<GameObject> rocks = new List<GameObject>();

	/// <summary>
	/// Starts the rain with amountOfRocks rocks at a time, the first ones at once.
	/// </summary>
	public void SpawnFallingRocks(int amountOfRocks)
	{
		this.amountOfRocks = amountOfRocks;
		CancelInvoke("SpawnRocks");
		SpawnRocks();
	}

	private void SpawnRocks()
	{
		for (int i = 0; i < amountOfRocks; i++)
		{
			float x = transform.position.x + Random.Range(-spawnWidth / 2f, spawnWidth / 2f);
			rocks.Add((GameObject)Instantiate(rockPrefab, new Vector3(x, transform.position.y, transform.position.z), Quaternion.identity));
		}
		Invoke("SpawnRocks", spawnTimeout);
	}

	/// <summary>
	/// Rocks already falling go on falling.
	/// </summary>
	public void StopSpawningRocks()
	{
		CancelInvoke("SpawnRocks");
	}

	/// <summary>
	/// Rocks that hit the player are gone already.
	/// </summary>
	public void DestroyAllRocks()
	{
		rocks.ForEach(rock =>
			{
				if (rock)
				{
					Destroy(rock);
				}
			});
		rocks.Clear();
	}
}
