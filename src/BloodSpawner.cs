using UnityEngine;

/// <summary>
/// Spawns amountOfBlood blood drops at its position, each pushed off at random within bloodForce
/// (sideways either way, upwards). Drops ignore the collider given to IgnoreCollisionWith.
/// </summary>
public class BloodSpawner : MonoBehaviour
{
	public Rigidbody bloodDrop;
	public int amountOfBlood = 10;
	public Vector2 bloodForce = new Vector2(2, 4);

	private Collider colliderToIgnore;

	public void SpawnBlood()
	{
		for (int i = 0; i < amountOfBlood; i++)
		{
			Rigidbody blood = (Rigidbody)Instantiate(bloodDrop, transform.position, Quaternion.identity);
			blood.AddForce(new Vector3(Random.Range(-bloodForce.x, bloodForce.x), Random.Range(0, bloodForce.y), 0), ForceMode.Impulse);
			if (colliderToIgnore)
			{
				PhysicsUtils.IgnoreCollisionBetween(blood.collider, colliderToIgnore);
			}
		}
	}

	public void IgnoreCollisionWith(Collider collider)
	{
		colliderToIgnore = collider;
	}
}
