using UnityEngine;

public class CameraMoveBackToPlayerAndSwapFollowingType : CameraMoveBackToPlayerCutSceneComponent {

	public FollowCamera2D.FollowType followTypeToSwitchInto;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Swaps the follow type before the base turns following back on.
	/// </summary>
	public override void OnActivated () {
		SceneUtils.FindObject<FollowCamera2D>().SwapFollowType(this.followTypeToSwitchInto);
		base.OnActivated();
	}

}
