using UnityEngine;

/// <summary>
/// Fades its renderer's colour into another one and then tells its listeners "OnFadingDone" with the
/// fade's type.
/// </summary>
public class Fading2D : DispatchBehaviour
{
	private Color fromColor;
	private Color toColor;
	private float fadeFrames;
	private float framesDone;
	private FadeType fadeType;
	private bool isFading;

	/// <summary>
	/// The fade starts from the colour it has now and takes fadeFrames frames, at 60 to a second of game
	/// time. A new fade takes the place of the one going on.
	/// </summary>
	public void FadeInto(Color color, float fadeFrames, FadeType fadeType)
	{
		fromColor = renderer.material.color;
		toColor = color;
		this.fadeFrames = fadeFrames;
		framesDone = 0f;
		this.fadeType = fadeType;
		isFading = true;
	}

	void Update()
	{
		if (!isFading)
		{
			return;
		}
		framesDone += Time.deltaTime * 60f;
		renderer.material.color = Color.Lerp(fromColor, toColor, framesDone / fadeFrames);
		if (framesDone >= fadeFrames)
		{
			isFading = false;
			DispatchMessage("OnFadingDone", fadeType);
		}
	}
}
