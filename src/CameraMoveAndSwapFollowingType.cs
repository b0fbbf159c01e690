using UnityEngine;

public class CameraMoveAndSwapFollowingType : CameraMoveAndFreezeCutSceneComponent {

	public FollowCamera2D.FollowType followTypeToSwitchInto;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The follow type is swapped before the base may re-enable the camera, so it resumes in the
	/// new mode.
	/// </summary>
	protected override void OnMoveDone () {
		this.followCamera.SwapFollowType(this.followTypeToSwitchInto);
		base.OnMoveDone();
	}

}
