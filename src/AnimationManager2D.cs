using UnityEngine;

/// <summary>
/// Plays its Animation2D children by their names. One of them is the current animation: playing another
/// stops and hides it, and every other child that is not playing. An independent animation plays over
/// the current one and is left alone while it plays.
/// </summary>
public class AnimationManager2D : MonoBehaviour
{
	private Animation2D currentAnimation;

	/// <summary>
	/// Restart and reversed are those of Animation2D.Play: without restart the animation goes on from
	/// where it is.
	/// </summary>
	public void PlayAnimationByName(string animationName, bool restart = true, bool reversed = false)
	{
		Animation2D animation2D = GetAnimation(animationName);
		foreach (Transform child in transform)
		{
			Animation2D other = child.GetComponent<Animation2D>();
			if (other && other != animation2D && (other == currentAnimation || !other.IsPlaying()))
			{
				other.Stop();
				other.Hide();
			}
		}
		currentAnimation = animation2D;
		animation2D.Show();
		animation2D.Play(restart, reversed);
	}

	/// <summary>
	/// Plays it from its last frame back to its first.
	/// </summary>
	public void PlayAnimationByNameReversed(string animationName)
	{
		PlayAnimationByName(animationName, true, true);
	}

	/// <summary>
	/// Shows and plays it without touching the current animation.
	/// </summary>
	public void PlayIndependentAnimationByName(string animationName, bool restart, bool reversed = false, bool pingPong = false)
	{
		Animation2D animation2D = GetAnimation(animationName);
		animation2D.Show();
		animation2D.Play(restart, reversed, pingPong);
	}

	/// <summary>
	/// Makes it the current animation, going on from the frame it was left at.
	/// </summary>
	public void ResumeAnimationByName(string animationName)
	{
		PlayAnimationByName(animationName, false);
	}

	/// <summary>
	/// Makes it the current animation at the frame the current one is at, so the two stay in step.
	/// </summary>
	public void ResumeAnimationSynced(string animationName, bool reversed)
	{
		int frame = currentAnimation ? currentAnimation.GetCurrentFrame() : 0;
		PlayAnimationByName(animationName, false, reversed);
		int length = currentAnimation.frames.Length;
		// A run that ended reversed is at -1, which wraps round to the last frame as one past the end
		// wraps to the first.
		currentAnimation.SetCurrentFrame((frame % length + length) % length);
	}

	/// <summary>
	/// Puts it on the frame its run ends at: the last one, or the first when reversed.
	/// </summary>
	public void SetLastFrameForAnimation(string animationName, bool reversed)
	{
		Animation2D animation2D = GetAnimation(animationName);
		animation2D.SetCurrentFrame(reversed ? 0 : animation2D.frames.Length - 1);
	}

	public void AddEventListenerTo(string animationName, GameObject listener)
	{
		GetAnimation(animationName).AddEventListener(listener);
	}

	public void RemoveEventListenerFrom(string animationName, GameObject listener)
	{
		GetAnimation(animationName).RemoveEventListener(listener);
	}

	private Animation2D GetAnimation(string animationName)
	{
		return transform.Find(animationName).GetComponent<Animation2D>();
	}
}
