using UnityEngine;

/// <summary>
/// Plays one of its child splat animations, picked at random, at the height of a hit.
/// </summary>
public class BloodSplats : MonoBehaviour
{
	private Animation2D[] bloodSplats;

	void Awake()
	{
		bloodSplats = GetComponentsInChildren<Animation2D>();
	}

	public void PlayBloodSplatAt(float onHitPositionY)
	{
		Animation2D bloodSplat = bloodSplats[Random.Range(0, bloodSplats.Length)];
		Vector3 position = bloodSplat.transform.position;
		bloodSplat.transform.position = new Vector3(position.x, onHitPositionY, position.z);
		bloodSplat.Show();
		bloodSplat.Play();
	}
}
