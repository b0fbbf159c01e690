/*
 * Thanks-scene manager: OnStart only plays the music, so pausing stays locked and the spawner is
 * not started.
 */
using UnityEngine;

public class LuckyGameThanksGameManager : LuckyGameManager
{
	public override void OnStart()
	{
		backgroundMusics.ForEach(delegate(SoundObject backgroundMusic) {
			backgroundMusic.Play(true);
		});
	}
}
