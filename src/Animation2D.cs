using UnityEngine;

/// <summary>
/// A frame animation of sprites: its frames are shown one after another through outputRenderer,
/// framesPerSecond of game time. Its GameObject's name is the animation's name. When a run that does not
/// loop has shown its last frame, the animation stops there and its listeners get "OnAnimationDone" with it.
/// </summary>
public class Animation2D : DispatchBehaviour
{
	public Sprite[] frames;
	public SpriteRenderer outputRenderer;
	public float framesPerSecond = 12f;
	public bool loop = true;

	private int currentFrame;
	private bool isPlaying;
	private bool reversed;
	private bool pingPong;
	private float frameTime;

	/// <summary>
	/// With restart the run starts at the first frame (the last one when reversed); without it the
	/// animation goes on from the frame it is at, unless its last run has ended. With pingPong it turns
	/// back at each end instead of looping or ending.
	/// </summary>
	public void Play(bool restart = true, bool reversed = false, bool pingPong = false)
	{
		this.reversed = reversed;
		this.pingPong = pingPong;
		if (restart || currentFrame < 0 || currentFrame >= frames.Length)
		{
			SetCurrentFrame(reversed ? frames.Length - 1 : 0);
			frameTime = 0f;
		}
		isPlaying = true;
	}

	/// <summary>
	/// Keeps the frame it is at, so Play without restart goes on from there.
	/// </summary>
	public void Stop()
	{
		isPlaying = false;
	}

	public void Show()
	{
		outputRenderer.enabled = true;
	}

	public void Hide()
	{
		outputRenderer.enabled = false;
	}

	public bool IsPlaying()
	{
		return isPlaying;
	}

	/// <summary>
	/// After a run has ended this is one past the end: frames.Length, or -1 when it ran reversed.
	/// </summary>
	public int GetCurrentFrame()
	{
		return currentFrame;
	}

	public void SetCurrentFrame(int frame)
	{
		currentFrame = frame;
		outputRenderer.sprite = frames[frame];
	}

	public Color GetColor()
	{
		return outputRenderer.color;
	}

	public void SetColor(Color color)
	{
		outputRenderer.color = color;
	}

	void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		frameTime += Time.deltaTime;
		if (frameTime < 1f / framesPerSecond)
		{
			return;
		}
		frameTime -= 1f / framesPerSecond;
		currentFrame += reversed ? -1 : 1;
		if (currentFrame < 0 || currentFrame >= frames.Length)
		{
			if (pingPong)
			{
				reversed = !reversed;
				currentFrame += reversed ? -2 : 2;
			}
			else if (loop)
			{
				currentFrame = reversed ? frames.Length - 1 : 0;
			}
			else
			{
				isPlaying = false;
				DispatchMessage("OnAnimationDone", this);
				return;
			}
		}
		outputRenderer.sprite = frames[currentFrame];
	}
}
