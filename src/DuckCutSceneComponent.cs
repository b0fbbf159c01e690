/*
 * Disables player input, makes the character duck or, with standUp, finish ducking, and ends the
 * step after deactivationTime seconds. Input is not re-enabled here.
 */
using UnityEngine;

public class DuckCutSceneComponent : CutSceneComponent {

	public bool standUp;
	public CharacterControl characterControl;
	public float deactivationTime = 2f;

	public override void OnActivated () {
		SceneUtils.FindObject<PlayerInputComponent>().enabled = false;
		if (this.standUp) {
			this.characterControl.OnDuckingDone();
		} else {
			this.characterControl.DoDuck();
		}
		Invoke("DeActivate", this.deactivationTime);
	}

	public override void OnDeActivated () {
		this.OnFinished();
	}
}
