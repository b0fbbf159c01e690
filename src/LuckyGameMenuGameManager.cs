using UnityEngine;

/// <summary>
/// Menu scene manager that only starts its music.
/// </summary>
public class LuckyGameMenuGameManager : GameManager
{
	public SoundObject backgroundMusic;
	
	public override void OnStart()
	{
		// The menu music passes true, where the level managers pass false.
		backgroundMusic.Play(true);
	}
}
