/*
 * Lets the holder throw one knife at a time. ThrowKnife spawns a knife at the duck component's
 * throw point, gives it the current throw distance and hides the knife display. Throwing stays
 * locked until OnKnifePickedUp or ForceEnableKnife unlocks it and shows the display again. The
 * throw distance can be raised in steps up to a cap and reset to the value it had at Awake.
 */
using UnityEngine;

public class KnifeThrowComponent : MonoBehaviour {

	//Settings
	public Knife knifePrefab;
	public float throwDistanceIncrementTimeout = 0.5f;
	public float throwDistanceIncrement = 10;
	public float maxThrowDistance = 50;
	public float throwDistance = 40;


	//Components
	private float originalThrowDistance;

	private DuckComponent duckComponent;
	
	private SoundObject onPickupSound;




	//State
	private bool canThrowKnife = true;


	
	//Base functions
	private void Awake () {
		// Captured once here so ResetThrowingDistance can undo every increment made since.
		originalThrowDistance = throwDistance;

		duckComponent = GetComponent<DuckComponent>();

		onPickupSound = transform.Find("Sounds/OnPickupSound").GetComponent<SoundObject>();
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
	
	//Functions
	public void ThrowKnife () {
		if(canThrowKnife) {
			canThrowKnife = false;
			
			Knife knife = (Knife)GameObject.Instantiate(knifePrefab, duckComponent.GetKnifeThrowTransform().position, Quaternion.identity);

			knife.throwDistance = throwDistance;
			Logger.Log(knife.throwDistance);


			knife.Start();
			knife.SetDirectionX(duckComponent.GetKnifeThrowTransform().right.x);

			
			knife.AddEventListener(gameObject);
			knife.DoAction(gameObject);
			
			SceneUtils.FindObject<KnifeDisplay>().Hide();
		}
	}

	public void ForceEnableKnife () {
		if(!canThrowKnife) {
			canThrowKnife = true;

			Knife knife = SceneUtils.FindObjects<Knife>().Find((Knife obj) => {
				return obj.IsOwnedByPlayer();
			});
			// Removes the player-owned knife still in the scene, if one is found, so that
			// re-enabling does not leave two knives.
			if(knife) GameObject.Destroy(knife.gameObject);
			
			SceneUtils.FindObject<KnifeDisplay>().Show();
		}
	}

	public void IncrementThrowingDistance () {
		// A step is applied only if the result stays within maxThrowDistance. With the defaults,
		// 40 + 10 = 50 is allowed, but a further 50 + 10 = 60 is refused, so the distance never
		// passes the cap.
		if((throwDistance + throwDistanceIncrement) <= maxThrowDistance){
			throwDistance += throwDistanceIncrement;
		}
	}


	public void OnKnifePickedUp (GameObject knifeGameObject) {
		
		SceneUtils.FindObject<KnifeDisplay>().Show();
		onPickupSound.Play(true);
		
		GameObject.Destroy(knifeGameObject);
		
		canThrowKnife = true;

	}

	public void ResetThrowingDistance () {
		throwDistance = originalThrowDistance;
	}




	public bool CanThrowKnife () {
		return canThrowKnife;
	}
}
