/*
 * Rest action: the duck flies slowly to the player's shoulder, attaches to it and sits for
 * timeThatDuckRests seconds. It then detaches and returns to idle flight. If the shoulder gets too
 * far away on the way, or the player is dead on arrival, it goes straight to idle flight without
 * sitting.
 */
using UnityEngine;

public class DuckRest : DuckAction {
    public float restFlyingSpeed = 0.4f;
    public float timeThatDuckRests = 3f;
    public float closeToRestTransformDistance = 0.3f;
    public float maximumDistanceFromRestTransform = 3f;

    private Transform restTransform;
    private bool isSittingOnShoulder;

    protected override void OnUpdate()
    {
        if (!isSittingOnShoulder)
        {
            if (Vector3.Distance(restTransform.position, transform.position) > closeToRestTransformDistance)
            {
                //if farther away than minimum flydistance
                duckBodyControl.MoveKinematic(restTransform.position);
                // The distance is measured again after the move: with the default limit of 3, a
                // shoulder still 3.2 away after this step's move ends the rest.
                if (Vector3.Distance(restTransform.position, transform.position) > maximumDistanceFromRestTransform)
                {
                    FinishAction(DuckActionType.FLYIDLE);
                }
            }
            else
            {
                if (!SceneUtils.FindObject<Player>().IsDead())
                {
                    isSittingOnShoulder = true;
                    AttachTo(restTransform);
                    PlayAnimationByName("Walking");
                    // A pending OnFollowPlayerAgain is cancelled so the sit time restarts from
                    // now.
                    CancelInvoke("OnFollowPlayerAgain");
                    Invoke("OnFollowPlayerAgain", timeThatDuckRests);
                }
                else
                {
                    // Called directly here, so the duck detaches and leaves at once.
                    OnFollowPlayerAgain();
                }
            }
        }
    }

    private void OnFollowPlayerAgain()
    {
        Detach();
        FinishAction(DuckActionType.FLYIDLE);
        // OnStarted resets this flag too, so each rest begins by flying toward the shoulder.
        isSittingOnShoulder = false;
    }

    protected override void OnStarted()
    {
        PlayAnimationByName("Flying");
        duckBodyControl.moveSpeed = restFlyingSpeed;

        duck.DoQuack(DuckCompanion.QuackType.ONCE);

        // The shoulder is looked up on every start, so the rest always targets the current
        // player's shoulder.
        restTransform = SceneUtils.FindObject<Player>().GetShoulder();

        isSittingOnShoulder = false;
    }
}
