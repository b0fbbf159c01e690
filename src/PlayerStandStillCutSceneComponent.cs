using UnityEngine;

/// <summary>
/// Stops the player in place and ends at once.
/// </summary>
public class PlayerStandStillCutSceneComponent : CutSceneComponent
{
	public CharacterControl playerControl;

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
		playerControl.StandStill();
		DeActivate();
	}
}
