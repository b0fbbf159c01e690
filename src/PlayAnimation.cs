/*
 * Plays animationToPlay once and deactivates when it reports done. It goes through the
 * AnimationManager2D when one is assigned and plays the animation directly otherwise.
 */
using UnityEngine;

public class PlayAnimation : CutSceneComponent
{
	public AnimationManager2D animationManager;
	public Animation2D animationToPlay;

	public override void OnActivated()
	{
		if (animationManager)
		{
			animationManager.AddEventListenerTo(animationToPlay.name, gameObject);
			animationManager.PlayAnimationByName(animationToPlay.name, true, false);
		}
		else
		{
			animationToPlay.AddEventListener(gameObject);
			animationToPlay.Play(true, false, false);
		}
	}

	public void OnAnimationDone(Animation2D animation2D)
	{
		DeActivate();
	}
}
