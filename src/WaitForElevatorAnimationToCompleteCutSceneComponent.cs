/*
 * While waiting, also holds characterToUnstuck still with DoMove(0) every physics step.
 */
using UnityEngine;

public class WaitForElevatorAnimationToCompleteCutSceneComponent : WaitForAnimationToCompleteCutSceneComponent
{
	public CharacterControl characterToUnstuck;

	void FixedUpdate()
	{
		if (isActivated)
		{
			characterToUnstuck.DoMove(0);
		}
	}
}
