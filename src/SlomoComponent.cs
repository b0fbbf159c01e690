using UnityEngine;

/// <summary>
/// Slow motion: Time.timeScale goes to slomoTimeScale for slomoTime seconds of game time, then back
/// to 1.
/// </summary>
public class SlomoComponent : MonoBehaviour
{
	public float slomoTimeScale = 0.3f;
	public float slomoTime = 0.5f;

	private bool isInSlomo;

	/// <summary>
	/// While this slomo runs, another call starts it over only with restart.
	/// </summary>
	public void DoSlomo(bool restart = false)
	{
		if (restart || !isInSlomo)
		{
			isInSlomo = true;
			Time.timeScale = slomoTimeScale;
			CancelInvoke("StopSlomo");
			Invoke("StopSlomo", slomoTime);
		}
	}

	public void StopSlomo()
	{
		isInSlomo = false;
		CancelInvoke("StopSlomo");
		Time.timeScale = 1;
	}
}
