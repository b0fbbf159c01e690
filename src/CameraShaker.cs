using UnityEngine;

/// <summary>
/// Shakes the camera it sits on about its place of rest, local zero under the follow camera.
/// </summary>
public class CameraShaker : MonoBehaviour
{
	/// <summary>
	/// Cleared while a cutscene moves the camera itself.
	/// </summary>
	public bool canShakeCamera = true;
	public float shakeTime = 0.15f;

	private Vector3 shakeAmount;
	private float shakeTimeLeft;

	/// <summary>
	/// For shakeTime the camera jumps each frame to a random offset within amount. While a shake
	/// runs, another starts over only with restart.
	/// </summary>
	public void ShakeCamera(Vector3 amount, bool restart)
	{
		if (canShakeCamera && (restart || shakeTimeLeft <= 0))
		{
			shakeAmount = amount;
			shakeTimeLeft = shakeTime;
		}
	}

	void Update()
	{
		if (shakeTimeLeft > 0)
		{
			shakeTimeLeft -= Time.deltaTime;
			transform.localPosition = shakeTimeLeft <= 0 ? Vector3.zero : new Vector3(
				Random.Range(-shakeAmount.x, shakeAmount.x),
				Random.Range(-shakeAmount.y, shakeAmount.y),
				Random.Range(-shakeAmount.z, shakeAmount.z));
		}
	}
}
