/*
 * Luck charm retrieval: the duck flies at the charm target. When its trigger touches that charm,
 * it parents the charm to feetTransform, makes it kinematic without gravity, disables its normal
 * collider and tells it that it was picked up. After the grab, or if the target vanishes, the duck
 * accelerates toward the player's fly-follow point. This action never calls FinishAction itself,
 * so it keeps running until another switch replaces it.
 */
using UnityEngine;

public class DuckRetrieveLuckCharm : DuckAction
{
    public Transform feetTransform;

    public float attackMoveSpeed = 3f;
    public float closeToTargetDistance = 0.3f;
    public float maximumDistanceFromTarget = 3f;

    private bool isGrabbing = true;
    /// <summary>
    /// Found in OnStarted; OnUpdate uses it in every branch.
    /// </summary>
    private Player player;

    protected override void OnUpdate()
    {
        if (isGrabbing)
        {
            if (flyTarget)
            {
                duckBodyControl.MoveKinematic(flyTarget.transform.position);
            }
            else
            {
                //target got destroyed or picked up by explorer
                duckBodyControl.MoveKinematicWithAcceleration(player.GetFlyFollowPoint());
            }
        }
        else
        {
            //go back to player
            duckBodyControl.MoveKinematicWithAcceleration(player.GetFlyFollowPoint());
        }
    }

    public override void OnTriggered(Collider collider)
    {
        if (collider.gameObject.GetComponent<LuckCharm>())
        {
            if (collider.gameObject == flyTarget)
            {
                //duck grabs luckcharm
                flyTarget.transform.parent = feetTransform;
                flyTarget.transform.localPosition = Vector3.zero;
                flyTarget.rigidbody.isKinematic = true;
                flyTarget.rigidbody.useGravity = false;

                if (flyTarget.gameObject.GetComponent<LuckCharm>())
                {
                    flyTarget.gameObject.GetComponent<LuckCharm>().normalCollider.enabled = false;
                    // Unlike DuckRetrieve, OnPickedUp is called at the moment of grabbing, not at
                    // release.
                    flyTarget.gameObject.GetComponent<LuckCharm>().OnPickedUp();
                }
                isGrabbing = false;
            }
        }
    }

    protected override void OnStarted()
    {
        player = SceneUtils.FindObject<Player>();

        duckBodyControl.moveSpeed = attackMoveSpeed;
        PlayAnimationByName("Flying");
        duck.DoQuack(DuckCompanion.QuackType.TWICE);
        isGrabbing = true;
    }
}
