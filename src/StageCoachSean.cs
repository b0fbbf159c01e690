/*
 * First boss form, inside the stage coach. It plays its appear and hide animations, throws a
 * random bomb at target every throwTimeout seconds once ThrowBomb is called, and forwards hits as
 * OnDamaged only after EnableCanBeHit. DoExplode disables its colliders and plays Break, and
 * timeoutToShowSean after Break ends it dispatches OnStageCoachExploded. Animation completions are
 * passed on to listeners by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StageCoachSean : Enemy {

	public Transform target;
	public Transform throwPosition;
	public List<EnemyDynamite> bombs;
	public float timeoutToShowSean = 1.0f; //after stage coach is exploded, wait for this amount of seconds before showing Sean again
	public float throwTimeout = 2.0f; //interval in seconds of how fast Sean throws bombs

	private EnemyDynamite bombToThrow;

	private bool canBeHit;
	private bool isExploded;

	public override void Start() {
		animationManager = GetComponentInChildren<AnimationManager2D>();
	}

	public override void Awake() {
		vitalPoint = transform.Find("BodyContainer/VitalPoint");
	}

	private void Update() {
	}

	public void ShowSean() {
		// Fetched again so that ShowSean works even if Start has not yet run.
		animationManager = GetComponentInChildren<AnimationManager2D>();

		animationManager.PlayAnimationByName("AppearAnimation");
		animationManager.AddEventListenerTo("AppearAnimation", gameObject);
	}
	
	public void HideSean() {

		animationManager.PlayAnimationByName("HideAnimation");
		animationManager.AddEventListenerTo("HideAnimation", gameObject);
	}

	public void ThrowBomb() {
		int bombIndex = UnityEngine.Random.Range(0, bombs.Count);
		bombToThrow = bombs[bombIndex];
		
		EnemyDynamite bomb = (EnemyDynamite)GameObject.Instantiate(bombToThrow, throwPosition.position, Quaternion.identity);
		bomb.SetTarget(target);
		bomb.DoAction();
		// Reschedules itself, so throwing continues until StopThrowing cancels it.
		Invoke("ThrowBomb", throwTimeout);
	}
	
	public void StopThrowing() {
		this.CancelInvoke("ThrowBomb");
	}

	public void OnAnimationDone(Animation2D animation2D) {
		if (animation2D.name == "AppearAnimation") {
			DispatchMessage("OnAppearAnimationDone");
		}
		
		if (animation2D.name == "HideAnimation") {
			DispatchMessage("OnSeanHidden");
		}

		if (animation2D.name == "Break") {
			Invoke("OnStageCoachExploded", timeoutToShowSean);
		}
		
		if (animation2D.name == "ThrowBomb") {
			ThrowBomb();
		}
    }
	
	public void OnStageCoachExploded() {
		DispatchMessage("OnStageCoachExploded");
	}

	public override void OnHit(float onHitPositionY, int damage) {
		if (canBeHit) {
			DispatchMessage("OnDamaged", damage);
		}
	}

	public void EnableCanBeHit() {
		canBeHit = true;
	}

	public void DoExplode() {
		canBeHit = false;
		isExploded = true;
		vitalPoint = null;
		// Turns off every collider on this object, alongside clearing canBeHit.
		for (int i = 0; i < GetComponents<Collider>().Length; i++) {
			GetComponents<Collider>()[i].enabled = false;
		}
		// Subscribes before playing so that the Break completion reaches OnAnimationDone.
		animationManager.AddEventListenerTo("Break", gameObject);
		animationManager.PlayAnimationByName("Break");
	}
	
	public override void OnKnifeHit(float onHitPositionY, int damage) {
		if (canBeHit) {
			DispatchMessage("OnDamaged", damage);
		}
	}

	/// <summary>
	/// Lets Sean explode the coach only once.
	/// </summary>
	public bool HasExploded() {
		return isExploded;
	}

	protected override void OnActivated() { 
	}
	
	protected override void OnDeactivated() { 
	}
}
