/*
 * Makes the scene's MinerBossEnemy stand up and ends the step immediately.
 */
using UnityEngine;

public class BossStandup : CutSceneComponent {
	
	public override void OnActivated() {
		SceneUtils.FindObject<MinerBossEnemy>().OnStandUp();
		DeActivate();
	}
	
}
