using UnityEngine;

/// <summary>
/// Plays or stops a 2D animation and ends at once, without waiting.
/// </summary>
public class PlayOrStopAnimation2D : CutSceneComponent
{
	public Animation2D animation2D;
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
			animation2D.Play(false, false, false);
		}
		else
		{
			animation2D.Stop();
		}
		DeActivate();
	}
}
