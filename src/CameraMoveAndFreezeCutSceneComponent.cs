/*
 * Turns off the scene's FollowCamera2D and tweens the camera sideways to movePosition's x over
 * moveTime seconds, keeping the camera's own y and z. When the tween finishes, iTween calls
 * OnMoveDone on this object, which can turn following back on and then ends the step.
 */
using UnityEngine;

public class CameraMoveAndFreezeCutSceneComponent : CutSceneComponent {

	public bool useLinearEaseType = false;
	public Transform movePosition;
	public float moveTime;
	public bool unFreezeOnFinished = false;

	protected FollowCamera2D followCamera;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void OnActivated () {
		this.followCamera = SceneUtils.FindObject<FollowCamera2D>();
		this.followCamera.enabled = false;
		// Only x changes: with a target at x=12 and the camera at (3, 1, -10), the camera ends at
		// (12, 1, -10).
		Vector3 newPosition = new Vector3(this.movePosition.position.x, this.followCamera.transform.position.y, this.followCamera.transform.position.z);
		ITweenBuilder iTweenBuilder = new ITweenBuilder()
			.SetPosition(newPosition)
			.SetTime(this.moveTime)
			.SetOnComplete("OnMoveDone")
			.SetOnCompleteTarget(this.gameObject);
		if (this.useLinearEaseType) {
			iTweenBuilder.SetEaseType(iTween.EaseType.linear);
		}
		iTween.MoveTo(this.followCamera.gameObject, iTweenBuilder.Build());
	}

	/// <summary>
	/// Without unFreezeOnFinished the camera stays frozen after the step ends.
	/// </summary>
	protected virtual void OnMoveDone () {
		if (this.unFreezeOnFinished) {
			this.followCamera.enabled = true;
		}
		this.DeActivate();
	}
	
}
