using UnityEngine;

/// <summary>
/// Fades the music of its AudioSource, by speed volume per second, and dispatches "OnFadedOut" or
/// "OnFadedIn" with itself when done.
/// </summary>
public class FadingAudio : DispatchBehaviour
{
	private bool isFading;
	private bool isFadingIn;
	private float targetVolume;
	private float fadeSpeed;

	/// <summary>
	/// Once silent the music stops and its object is deactivated, so resuming the background music
	/// leaves it out.
	/// </summary>
	public void FadeOut(float speed)
	{
		StartFade(false, 0f, speed);
	}

	/// <summary>
	/// Starts the music from silence up to the saved background volume; the object must be active.
	/// </summary>
	public void FadeIn(float speed)
	{
		audio.volume = 0f;
		audio.Play();
		StartFade(true, SoundUtils.GetSavedVolume(SoundType.BG), speed);
	}

	private void StartFade(bool fadeIn, float volume, float speed)
	{
		isFadingIn = fadeIn;
		targetVolume = volume;
		fadeSpeed = speed;
		isFading = true;
	}

	void Update()
	{
		if (!isFading)
		{
			return;
		}
		audio.volume = Mathf.MoveTowards(audio.volume, targetVolume, fadeSpeed * Time.deltaTime);
		if (audio.volume != targetVolume)
		{
			return;
		}
		isFading = false;
		if (isFadingIn)
		{
			DispatchMessage("OnFadedIn", this);
		}
		else
		{
			audio.Stop();
			active = false;
			DispatchMessage("OnFadedOut", this);
		}
	}
}
