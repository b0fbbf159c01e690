/*
 * Plays or stops the elevator's Unity Animation according to turnOn, then deactivates itself
 * within the same call.
 */
using UnityEngine;

public class ElevatorCutSceneComponent : CutSceneComponent
{
	public Animation elevatorAnimation;
	public bool turnOn = true;

	public override void OnActivated()
	{
		if (turnOn)
		{
			elevatorAnimation.Play();
		}
		else
		{
			elevatorAnimation.Stop();
		}
		DeActivate();
	}
}
