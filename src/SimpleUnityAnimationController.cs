using UnityEngine;

/// <summary>
/// Plays the legacy Animation on its object for others.
/// </summary>
public class SimpleUnityAnimationController : MonoBehaviour
{
	public void Play()
	{
		animation.Play();
	}

	/// <summary>
	/// Plays it on when it has stopped; one still playing is left alone.
	/// </summary>
	public void DoResume()
	{
		if (!animation.isPlaying)
		{
			animation.Play();
		}
	}
}
