using UnityEngine;

/// <summary>
/// The title scene's volume settings: the first button sets the effects' volume, the second the
/// music's, each press lowering it by a quarter and going round from silent back to full; the volume
/// is saved and applied at once. An EXIT button goes back with "OnSettingsMenuClosed".
/// </summary>
public class SettingsMenu : Menu
{
	private static readonly SoundType[] soundTypes = { SoundType.FX, SoundType.BG };

	void OnEnable()
	{
		for (int i = 0; i < soundTypes.Length; i++)
		{
			menuButtons[i].GetComponentInChildren<TextMesh>().text = (soundTypes[i] == SoundType.FX ? "Effects " : "Music ") +
				Mathf.RoundToInt(SoundUtils.GetSavedVolume(soundTypes[i]) * 100) + "%";
		}
	}

	public override void OnMenuButtonPressed(MenuButtonType menuButtonType)
	{
		if (!isActive) { return; }

		if (menuButtonType == MenuButtonType.EXIT)
		{
			isActive = false;
			DispatchMessage("OnSettingsMenuClosed");
			return;
		}
		SoundType soundType = soundTypes[currentIndex];
		float volume = SoundUtils.GetSavedVolume(soundType) - 0.25f;
		SoundUtils.SaveVolume(soundType, volume < -0.01f ? 1f : Mathf.Max(0f, volume));
		SoundUtils.SetSoundVolumeToSavedValue(soundType);
		OnEnable();
	}
}
