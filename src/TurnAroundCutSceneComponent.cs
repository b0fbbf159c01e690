using UnityEngine;

/// <summary>
/// Turns an AI character to a fixed direction and ends at once.
/// </summary>
public class TurnAroundCutSceneComponent : CutSceneComponent
{
	public AITurnComponent aiTurnComponent;
	public Direction directionToTurnIn;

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
		aiTurnComponent.Turn(directionToTurnIn);
		DeActivate();
	}
}
