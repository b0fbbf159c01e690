/*
 * Finishes only after animationToListenTo reports done. isDone remembers an earlier report, so
 * activating after the animation has ended deactivates at once.
 */
using UnityEngine;

public class WaitForAnimationToCompleteCutSceneComponent : CutSceneComponent
{
	public AnimationListener animationToListenTo;
	private bool isDone = false;

	public void Start()
	{
		animationToListenTo.AddEventListener(gameObject);
	}

	public override void OnActivated()
	{
		if (isDone)
		{
			DeActivate();
		}
	}

	public void OnAnimationDone()
	{
		isDone = true;
		if (isActivated)
		{
			DeActivate();
		}
	}
}
