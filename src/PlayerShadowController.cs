/*
 * Character control that mirrors animation states on a second AnimationManager2D, found under the
 * ShadowAnimations child, after the base class has played the main animation. Looping states
 * resume the shadow animation in sync, with DecidePrefix choosing the stance prefix. Talking,
 * death, walking in a door, the knife throw and rolling play named shadow clips directly. It also
 * moves both managers from the standing idle clip on to its repeating cycle.
 */
using UnityEngine;

public class PlayerShadowController : CharacterControl {

	//Components
	private AnimationManager2D shadowAnimationManager;



	//Base functions
	public override void Awake () {
		base.Awake();
		
		shadowAnimationManager = transform.Find("ShadowAnimations").GetComponent<AnimationManager2D>();

	}

	override public void OnAnimationDone (Animation2D animation2D) {
		// The when player idle the animationstate is 0, will play animation standing idle
		// When that animation it done it will play the idlecycle animation
		// Set the animtionstate to 1, so the function won't loop
		if(idleAnimationState == IdleAnimationState.egde_idle){
			
			//Avoid the function if the wrong animation is calling it
			if(animation2D.name == "Standing-Idle"){
				idleAnimationState = IdleAnimationState.PLAYINGCYCLE;
				
				animationManager.PlayAnimationByName("Standing-Idle-Cycle", false ,false);
				shadowAnimationManager.PlayAnimationByName("Standing-Idle-Cycle", false ,false);
			}
		}

		base.OnAnimationDone(animation2D);

	}




	protected override void PlayAnimationForState (State newState) {
		// The base call comes first, so the main body animation is chosen before the shadow
		// follows it.
		base.PlayAnimationForState(newState);

		switch(newState){
		case State.TALKING:
			shadowAnimationManager.PlayAnimationByName("Standing-Talking", true, false);
			break;
		case State.IDLE:

			shadowAnimationManager.ResumeAnimationSynced(DecidePrefix() + "-Idle", false);

			break;
		case State.JUMPING:

			shadowAnimationManager.ResumeAnimationSynced("Jumping-Idle", false);

			break;
		case State.FALLING:

			shadowAnimationManager.ResumeAnimationSynced("Falling-Idle", false);

			break;
		case State.MOVING:

			shadowAnimationManager.ResumeAnimationSynced(DecidePrefix() + "-Idle", false);

			break;
		case State.SHOOTING:

			// The front gun flash plays on the shadow only while shots remain; with 0 bullets
			// left, only the shooting pose resumes.
			if(shootComponent.GetBulletsLeft() > 0){
				shadowAnimationManager.PlayIndependentAnimationByName(DecidePrefix() + "-GunFlashFront", true, false, false);
			}


			shadowAnimationManager.ResumeAnimationSynced(DecidePrefix() + "-Shooting", false);

			break;
		case State.RELOAD:

			shadowAnimationManager.ResumeAnimationSynced(DecidePrefix() + "-Reload", false);

			break;
		case State.RELOADING:

			shadowAnimationManager.ResumeAnimationSynced(DecidePrefix() + "-Reloading", false);

			break;
		case State.DUCKING:

			// Ducking reuses the prefixed idle clip for the shadow, the same clip as idle and
			// moving.
			shadowAnimationManager.ResumeAnimationSynced(DecidePrefix() + "-Idle", false);

			break;
		case State.DEAD:

			shadowAnimationManager.PlayAnimationByName("DeathAnimation", true, false);
			break;
		case State.WALKINDOOR:
			shadowAnimationManager.PlayAnimationByName("Standing-WalkInDoor", true, false);
			break;
		case State.THROWINGKNIFE:
			shadowAnimationManager.PlayAnimationByName("Standing-KnifeThrow", true, false);
			break;
		case State.ROLLING:
			shadowAnimationManager.PlayAnimationByName("Standing-Rolling", true, false);
			break;

		}
	}
}
