/*
 * Replaces the default animation with one picked at random from randomAnimations. When that
 * animation finishes, the object tweens to the child MoveTarget's position, and
 * extraTimeoutForDadToShowUp seconds later OnShowDad is dispatched.
 */
using UnityEngine;
using System.Collections.Generic;

public class FarmerDaughter : DispatchBehaviour {
	
	public float extraTimeoutForDadToShowUp = 1f;
	
	public Animation2D defaultAnimation;
	public List<Animation2D> randomAnimations;
	
	public float moveTime = 0.5f;
	
	private Transform onDoneMoveTarget;
	
	// Use this for initialization
	void Start () {
		onDoneMoveTarget = transform.Find("MoveTarget");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void PlayRandomAnimation(){
		// With int arguments the upper bound is excluded, so three entries give index 0, 1 or 2;
		// an empty list gives 0 and the lookup below throws.
		int randomIndex = UnityEngine.Random.Range(0, randomAnimations.Count);
		
		Animation2D currentAnimation = randomAnimations[randomIndex];
		
		defaultAnimation.Stop();
		defaultAnimation.Hide();
		
		currentAnimation.Show();
		currentAnimation.Play(false, false, false);
		currentAnimation.AddEventListener(gameObject);
	}
	
	public void OnAnimationDone(Animation2D animation2D){
		Invoke("LetDadShowUp", extraTimeoutForDadToShowUp);
		
		iTween.MoveTo(
			gameObject,
			new ITweenBuilder().SetPosition(onDoneMoveTarget.position).SetTime(moveTime).Build()
		);
	}
	
	private void LetDadShowUp(){
		DispatchMessage("OnShowDad", null);
	}
}
