using UnityEngine;

/// <summary>
/// Plays the AudioSource on its object; soundType decides which saved volume SoundUtils gives it.
/// </summary>
public class SoundObject : MonoBehaviour
{
	public SoundType soundType;

	/// <summary>
	/// With restart the sound starts over even while playing; without it a playing sound (music the
	/// level managers start) goes on undisturbed.
	/// </summary>
	public void Play(bool restart = true)
	{
		if (restart || !audio.isPlaying)
		{
			audio.Play();
		}
	}

	/// <summary>
	/// Leaves its parent so the sound outlives it (an enemy removed after dying), and is removed when
	/// the clip is over.
	/// </summary>
	public void PlayIndependent()
	{
		transform.parent = null;
		audio.Play();
		Destroy(gameObject, audio.clip.length);
	}

	public void Pause()
	{
		audio.Pause();
	}

	/// <summary>
	/// Play carries on from where Pause left off.
	/// </summary>
	public void Resume()
	{
		audio.Play();
	}

	public void Stop()
	{
		audio.Stop();
	}
}
