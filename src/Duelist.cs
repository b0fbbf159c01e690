/*
 * Coordinates a duelist's shot and death. DoShoot dispatches OnDuelistShot either at once or after
 * shootTimeout seconds, and the shoot and death methods drive animations on the child
 * AnimationManager2D. OnResetDuelistDeath writes a not-dead state through the save component.
 */
using UnityEngine;

public class Duelist : DispatchBehaviour {

	public float shootTimeout;

	private AnimationManager2D animationManager;

	private DuelistVillageObject duelistVillageComponent;

	// Use this for initialization
	void Start () {
		duelistVillageComponent = GetComponentInChildren<DuelistVillageObject>();
		// The village component is optional, so the duelist only listens to it when one exists
		// among the children.
		if(duelistVillageComponent){
			duelistVillageComponent.AddEventListener(this.gameObject);
		}

		animationManager = GetComponentInChildren<AnimationManager2D>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void DoShoot(){
		// A timeout of exactly zero fires in this same call. Any other value, such as 1.5, defers
		// OnShot by that many seconds through Invoke, which finds the private method by its name.
		if(shootTimeout == 0f){
			OnShot();
		}else{
			Invoke("OnShot", shootTimeout);
		}
	}

	private void OnShot(){
		DispatchMessage("OnDuelistShot", null);
	}

	public void PlayShootAnimations(){
		animationManager.PlayAnimationByName("Shooting", true, false);
		animationManager.PlayIndependentAnimationByName("GunFlash", false, false, false);
	}

	public void OnDie(){
		GetComponent<SlomoComponent>().DoSlomo(true);
		GetComponent<BloodSpawner>().SpawnBlood();

		animationManager.PlayAnimationByName("Death", true, false);
		animationManager.PlayIndependentAnimationByName("BloodSplatter", true, false, false);
	}

	public void OnResetDuelistDeath(){
		GetComponent<DuelistSaveComponent>().SetDead(false);
		GetComponent<DuelistSaveComponent>().Save(false);
	}
}
