using UnityEngine;

/// <summary>
/// Plays or stops a Unity Animation and ends at once, without waiting.
/// </summary>
public class PlayOrStopUnityAnimationCutSceneComponent : CutSceneComponent
{
	public Animation animationToStart;
	public bool play = true;
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public override void OnActivated()
	{
		if (play)
		{
			animationToStart.Play();
		}
		else
		{
			animationToStart.Stop();
		}
		DeActivate();
	}
}
