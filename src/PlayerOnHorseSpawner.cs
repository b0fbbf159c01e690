/*
 * Spawner for levels that open with the player riding the horse. Under the same cutscene condition
 * as PlayerSpawner, it enables the horse's ride trigger, mounts the player, cancels idle
 * animations after one second and turns off camera follow and input. Otherwise it deactivates the
 * horse and spawns at the saved checkpoint. Its cutscene-done handler is empty, so input does not
 * come back there.
 */
using UnityEngine;

public class PlayerOnHorseSpawner : PlayerSpawner
{
    public Horse jillTheHorse;
    public override void SpawnPlayer (LuckyGameManager luckyGameManager)
	{
        savedCheckPoint = luckyGameManager.LoadDataAndCheckPoint();
        playerToSpawn = SceneUtils.FindObject<Player> ();
        
        if (usesCutScene && !savedCheckPoint || (usesCutScene && savedCheckPoint.checkPointNumber == 1) )
		{
			if (savedCheckPoint)
			{
				savedCheckPoint.collider.enabled = false;
			}
			jillTheHorse.GetComponentInChildren<HorseRideCollider>().collider.enabled = true;
			playerToSpawn.GetComponent<HorseRideComponent>().Initialize();
			playerToSpawn.GetComponent<HorseRideComponent>().OnJumpOnHorse(false);
            Invoke("CancelIdleAnimationsDelayed", 1);
			playCutSceneOnStart = true;
			SceneUtils.FindObject<FollowCamera2D>().enabled = false;
            playerToSpawn.GetComponent<PlayerInputComponent>().enabled = false;
        }
        else
        {
            jillTheHorse.active = false;
			savedCheckPoint.OnLoaded();
            SpawnAt(playerToSpawn, savedCheckPoint.transform);
        }
	}
	
	private void CancelIdleAnimationsDelayed()
	{
        playerToSpawn.GetComponent<HorseRideComponent>().CancelIdleAnimations();
	}
		
	public override void OnCutSceneManagerDone(CutSceneManager cutSceneManager)
	{
	}
}
