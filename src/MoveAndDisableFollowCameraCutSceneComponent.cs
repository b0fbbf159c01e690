/*
 * Adds to the inherited walk a follow camera that stays off while it runs and is switched back on
 * at the end only if restoreCamera is set.
 */
using UnityEngine;

public class MoveAndDisableFollowCameraCutSceneComponent : MoveCutSceneComponent
{
	public bool restoreCamera = true;
	
	public override void OnActivated()
	{
		base.OnActivated();
		SceneUtils.FindObject<FollowCamera2D>().enabled = false;
	}

	public override void OnDeActivated()
	{
		SceneUtils.FindObject<FollowCamera2D>().enabled = restoreCamera;
		base.OnDeActivated();
	}
}
