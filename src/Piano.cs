/*
 * Each action plays one randomly picked sound found under the "Sounds" child. Entering the trigger
 * puts player input into piano mode instead of showing a prompt.
 */
using UnityEngine;

public class Piano : VillageActionObject {

	private SoundObject[] pianoSounds;

	void Awake() {
		pianoSounds = transform.Find("Sounds").GetComponentsInChildren<SoundObject>();
	}

	void Update () {				
	}

	public override void DoAction () {
		// The upper bound is excluded, so the index always lies within the array.
		int randomIndex = Random.Range(0, pianoSounds.Length);
		pianoSounds[randomIndex].Play(true);
	}

	protected override void OnCanDoAction (PlayerVilageObjectActionComponent playerVillageObjectActionComponent) {
		playerVillageObjectActionComponent.SetVillageActionObject(this);
		playerVillageObjectActionComponent.GetPlayerInputComponent().SetAtPiano();
	}
}
