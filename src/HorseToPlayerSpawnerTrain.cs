/*
 * Horse spawner variant whose cutscene end does nothing. Start subscribes it to
 * customTriggerListener. When OnJillRunBackTrigger gets a collider with a Player, the player's
 * character control stops sending it events, the horse goes idle and it is tweened to
 * horseMoveBackTarget at horseMoveBackSpeed.
 */
using UnityEngine;

public class HorseToPlayerSpawnerTrain : PlayerOnHorseSpawner
{
    public Transform horseMoveBackTarget;
    public float horseMoveBackSpeed;
    public CustomTriggerListener customTriggerListener;

    public void Start()
    {
        customTriggerListener.AddEventListener(gameObject);
    }
    
    public override void OnCutSceneManagerDone(CutSceneManager cutSceneManager)
    {
	}
    
    public void OnJillRunBackTrigger(Collider coll)
    {
    	if (coll.gameObject.GetComponent<Player>())
    	{
            playerToSpawn.GetCharacterControl().RemoveEventListener(gameObject);
    		jillTheHorse.SwitchState(Horse.State.IDLE);
			iTween.MoveTo (jillTheHorse.gameObject, new ITweenBuilder()
			.SetPosition (horseMoveBackTarget.position)
			.SetSpeed (horseMoveBackSpeed)
			.Build ());
    	}
    }
}
