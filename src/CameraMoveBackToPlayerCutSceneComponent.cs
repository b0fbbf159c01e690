/*
 * Turns the scene's FollowCamera2D back on with sticky following switched off and ends the step
 * after timeOutTime seconds. Deactivation puts back the sticky setting the camera had before.
 */
using UnityEngine;

public class CameraMoveBackToPlayerCutSceneComponent : CutSceneComponent {

	public float timeOutTime = 0.5f;

	protected FollowCamera2D followCamera;
	/// <summary>
	/// Holds doStickyFollowing as it was on activation so OnDeActivated can restore it.
	/// </summary>
	private bool isFollowingSticky;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void OnActivated () {
		this.followCamera = SceneUtils.FindObject<FollowCamera2D>();
		this.isFollowingSticky = this.followCamera.doStickyFollowing;
		this.followCamera.doStickyFollowing = false;
		this.followCamera.enabled = true;
		Invoke("DeActivate", this.timeOutTime);
	}

	public override void OnDeActivated () {
		base.OnDeActivated();
		this.followCamera.doStickyFollowing = this.isFollowingSticky;
	}
}
