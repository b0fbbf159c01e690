/*
 * Starts a timed sun-and-moon sequence. It deactivates at once, so the cut scene moves on while
 * the sky keeps animating. Sun hide, moon show and moon hide each run after their own delay,
 * measured from activation.
 */
using UnityEngine;

public class ShowSunAndMoonCutSceneComponent : CutSceneComponent
{
	public Animation sunMoonAnimations;
	public float timeUntillMoonShows;
	public float timeUntillSunDown; // after some time the sun should go down
	public float timeUntillMoonDown;

	public override void OnActivated()
	{
		DeActivate();
		sunMoonAnimations.Play("SunShowAnimation");
		Invoke("StartSunDown", timeUntillSunDown);
		Invoke("StartMoonUp", timeUntillMoonShows);
		Invoke("StartMoonDown", timeUntillMoonDown);
	}

	private void StartSunDown()
	{
		sunMoonAnimations.Play("SunHideAnimation");
	}

	private void StartMoonDown()
	{
		sunMoonAnimations.Play("MoonHideAnimation");
	}
	
	private void StartMoonUp()
	{
		sunMoonAnimations.Play("MoonShowAnimation");
	}
}
