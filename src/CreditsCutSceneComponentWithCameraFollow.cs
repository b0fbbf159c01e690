/*
 * Adds camera following to the credits sequence: while the step is active, each physics step
 * centres followingCamera on objectToFollow's x and y. On deactivation it returns the camera to
 * its local origin before the base class hides the credits.
 */
using UnityEngine;

public class CreditsCutSceneComponentWithCameraFollow : CreditsCutSceneComponent {

	public Camera followingCamera;
	public Transform objectToFollow;

	/// <summary>
	/// Skipped when no camera is set, as is OnDeActivated's reset.
	/// </summary>
	public void FixedUpdate () {
		if (this.followingCamera && this.isActivated) {
			this.followingCamera.transform.position = new Vector3(this.objectToFollow.position.x, 
			                                                      this.objectToFollow.position.y, 
			                                                      this.followingCamera.transform.position.z);
		}
	}

	public override void OnDeActivated () {
		if (this.followingCamera) {
			this.followingCamera.transform.localPosition = Vector3.zero;
		}
		base.OnDeActivated();
	}
}
