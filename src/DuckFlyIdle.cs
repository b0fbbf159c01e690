/*
 * Idle flight: the duck accelerates toward the player's fly-follow point and, once within
 * closeToTransformDistance, picks its next action at random.
 */
using UnityEngine;

public class DuckFlyIdle : DuckAction {
    public float closeToTransformDistance = 0.3f;
    private Player player;

    protected override void OnUpdate()
    {
        if (Vector2.Distance(player.GetFlyFollowPoint(), transform.position) > closeToTransformDistance)
        {
            duckBodyControl.MoveKinematicWithAcceleration(player.GetFlyFollowPoint());
        }
        else
        {
            //end of flyIdle action
            int doSitChance = Random.Range(0, 5);

            if (doSitChance == 0)
            {
                FinishAction(DuckActionType.REST);
            }
            else
            {
                FinishAction(DuckActionType.FLYRANDOMLY);
            }
        }
    }

    protected override void OnStarted()
    {
        PlayAnimationByName("Flying");
        player = SceneUtils.FindObject<Player>();
    }


}
