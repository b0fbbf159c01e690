/*
 * Checkpoint that, when the player is spawned at it, swaps the old background songs for the new
 * ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckPointThatSwitchesMusic : CheckPoint
{
	public List<SoundObject> oldSongs;
	public List<SoundObject> newSongs;
	
	public override void OnLoaded()
    {
		SoundUtils.SwapBackgroundMusic(oldSongs, newSongs, false);
    }
}
