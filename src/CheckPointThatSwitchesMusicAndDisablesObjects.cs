/*
 * Checkpoint whose load hook does the work of both other variants: it swaps old background songs
 * for new ones, then deactivates each listed object.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckPointThatSwitchesMusicAndDisablesObjects : CheckPoint
{
	public List<SoundObject> oldSongs;
	public List<SoundObject> newSongs;
	public List<GameObject> objectsToDisable;
	
	public override void OnLoaded ()
	{
		SoundUtils.SwapBackgroundMusic(oldSongs, newSongs, false);
		objectsToDisable.ForEach (delegate(GameObject objectToDisable) {
			objectToDisable.SetActive (false);
		});
	}
}
