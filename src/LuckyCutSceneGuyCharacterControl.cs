using UnityEngine;

/// <summary>
/// Cutscene rider whose horse animation starts only when it first moves.
/// </summary>
public class LuckyCutSceneGuyCharacterControl : CharacterControl {

	//Components
	private Animation2D horseAnimation;
	private bool hasStartedAnimations;


	
	// Initialization
	public override void Awake(){
		bodyControl = GetComponent<BodyControl>();
		
		// Expects a child at BodyContainer/Animations/Horse with an Animation2D, or Awake throws.
		horseAnimation = transform.Find("BodyContainer/Animations/Horse").GetComponent<Animation2D>();
	}

	//This function is called before the first Update or FixedUpdate function call
	public override void Start() {
	}

	public void StartAnimations () {
		horseAnimation.Play(false, false, false);
	}

	public override void DoMove(float direction){
		// The animation is started lazily on the first move, and the flag keeps later moves from
		// restarting it every frame.
		if(!hasStartedAnimations){
			StartAnimations();
			hasStartedAnimations = true;
		}

		GetComponent<BodyControl>().Move(direction);
	}
}
