/*
 * Plays the named animation on the given AnimationManager2D and ends the step at once, without
 * waiting for the animation to finish.
 */
using UnityEngine;

public class ChangeAnimationCutSceneComponent : CutSceneComponent {
	public string newAnimationName;
	public AnimationManager2D animationManagerToUse;

	void Start () {
		
	}
	
	void Update () {
		
	}
	
	public override void OnActivated () {
		this.animationManagerToUse.PlayAnimationByName(this.newAnimationName, false, false);
		this.DeActivate();
	}
}
