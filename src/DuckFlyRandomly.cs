/*
 * Random flight: at start the duck takes a random fly position from the player and flies to it. On
 * arrival it finishes into another random flight. It switches to idle flight whenever the player
 * is farther away than maximumDistanceFromTarget.
 */
using UnityEngine;

public class DuckFlyRandomly : DuckAction {

    private FlyPosition randomFlyPosition;
    private Player player;

    public float closeToTargetDistance = 0.3f;
    public float maximumDistanceFromTarget = 3f;

    protected override void OnUpdate()
    {
        // With no fly position returned, OnUpdate does nothing and the action never finishes by
        // itself.
        if (randomFlyPosition)
        {
            if (Vector3.Distance(randomFlyPosition.transform.position, transform.position) > closeToTargetDistance)
            {
                duckBodyControl.MoveKinematic(randomFlyPosition.transform.position);
            }
            else
            {
                //end of random fly
                FinishAction(DuckActionType.FLYRANDOMLY);
            }

            // This check runs after the arrival check, so in one step both FinishAction calls can
            // happen, with the idle one last.
            if (Vector3.Distance(player.transform.position, transform.position) > maximumDistanceFromTarget)
            {
                FinishAction(DuckActionType.FLYIDLE);
            }
        }
    }

    protected override void OnStarted()
    {
        player = SceneUtils.FindObject<Player>();
        randomFlyPosition = player.GetRandomFlyPosition();
        PlayAnimationByName("Flying");
    }
}
