using UnityEngine;

/// <summary>
/// Tells its listeners "OnAnimationDone" when the legacy Animation on its object stops playing.
/// </summary>
public class AnimationListener : DispatchBehaviour
{
	private bool wasPlaying;

	void Update()
	{
		if (wasPlaying && !animation.isPlaying)
		{
			DispatchMessage("OnAnimationDone");
		}
		wasPlaying = animation.isPlaying;
	}
}
