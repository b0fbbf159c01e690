using UnityEngine;

/// <summary>
/// Gives the character a new animation manager, then ends after half a second.
/// </summary>
public class SwapPlayerAnimationManager : CutSceneComponent
{
	public AnimationManager2D newAnimationManager;
	public CharacterControl targetCharacterControl;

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
		targetCharacterControl.SwapAnimationManager(newAnimationManager);
		// The half second delay holds the next step until the swap has started showing.
		Invoke("DeActivate", 0.5f);
	}
}
