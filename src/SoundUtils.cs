using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Volumes per SoundType, kept in PlayerPrefs under "FXVolume" and "BGVolume" (0 to 1, full when
/// never saved), and switching background music.
/// </summary>
public static class SoundUtils
{
	/// <summary>
	/// Reaches the active SoundObjects only: ones made or activated later need another call.
	/// </summary>
	public static void SetSoundVolumeToSavedValue(SoundType soundType)
	{
		SetVolume(soundType, GetSavedVolume(soundType));
	}

	public static void MuteAll(SoundType soundType)
	{
		SetVolume(soundType, 0f);
	}

	/// <summary>
	/// The old music is stopped and deactivated, the new activated; it starts now only with
	/// playNewMusic (a cutscene), else it waits for its Play (a level loading at a checkpoint).
	/// </summary>
	public static void SwapBackgroundMusic(List<SoundObject> oldMusic, List<SoundObject> newMusic, bool playNewMusic)
	{
		foreach (SoundObject music in oldMusic)
		{
			music.Stop();
			music.active = false;
		}
		foreach (SoundObject music in newMusic)
		{
			music.active = true;
			if (playNewMusic)
			{
				music.Play();
			}
		}
	}

	public static float GetSavedVolume(SoundType soundType)
	{
		return PlayerPrefs.GetFloat(soundType + "Volume", 1f);
	}

	public static void SaveVolume(SoundType soundType, float volume)
	{
		PlayerPrefs.SetFloat(soundType + "Volume", volume);
		PlayerPrefs.Save();
	}

	private static void SetVolume(SoundType soundType, float volume)
	{
		foreach (SoundObject soundObject in SceneUtils.FindObjects<SoundObject>())
		{
			if (soundObject.soundType == soundType)
			{
				soundObject.audio.volume = volume;
			}
		}
	}
}
