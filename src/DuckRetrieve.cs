/*
 * Retrieve action with two phases. While grabbing, the duck flies at its fly target. A trigger on
 * that target either picks it up under feetTransform, kinematic and without gravity, or, for a
 * lucky drop container, makes the container drop and ends in rest. While delivering, the duck
 * carries the item toward the player's drop point and releases it there. It finishes in rest on
 * arrival, or in idle flight when the drop point lies beyond maximumDistanceFromTarget. Losing the
 * target while grabbing ends in idle flight.
 */
using UnityEngine;

public class DuckRetrieve : DuckAction
{
    public Transform feetTransform;

    public float attackMoveSpeed = 3f;
    public float closeToTargetDistance = 0.3f;
    public float maximumDistanceFromTarget = 3f;

    /// <summary>
    /// True means the duck is still flying to the item. OnTriggered sets it false once the item is
    /// held, and OnStarted sets it true again.
    /// </summary>
    private bool isGrabbing = true;
    private Transform dropPoint;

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
                //end of action
                FinishAction(DuckActionType.FLYIDLE);
            }
        }
        else
        {
            float distance = Vector3.Distance(dropPoint.position, transform.position);
            // Movement continues only between the two distances. With the defaults 0.3 and 3, a
            // distance of 1.2 keeps flying, 0.2 delivers, and 3.5 releases the item on the spot.
            if (distance > closeToTargetDistance && distance <= maximumDistanceFromTarget)
            {
                //if farther away than minimum flydistance
                duckBodyControl.MoveKinematic(dropPoint.position);
            }
            else
            {
                if (flyTarget)
                {
                    // The item is released, and physics, gravity and its normal collider are
                    // turned back on so it falls at the drop point, or where the duck is when the
                    // player got farther away than the maximum distance.
                    flyTarget.transform.parent = null;
                    flyTarget.rigidbody.isKinematic = false;
                    flyTarget.rigidbody.useGravity = true;

                    // A knife also gets its trigger flag cleared and is told it is no longer being
                    // retrieved.
                    if (flyTarget.GetComponent<Knife>())
                    {
                        flyTarget.collider.isTrigger = false;
                    }
                    if (flyTarget.GetComponent<Knife>())
                    {
                        flyTarget.GetComponent<Knife>().UnSetBeingRetrieved();
                        flyTarget.GetComponent<Knife>().normalCollider.enabled = true;
                    }
                    // A DuckItem is told it was picked up only when it is dropped, not when it is
                    // grabbed.
                    if (flyTarget.GetComponent<DuckItem>())
                    {
                        flyTarget.GetComponent<DuckItem>().OnPickedUp();
                    }
                }
                // The speed raised in OnStarted is reset before the action finishes.
                duckBodyControl.ResetMoveSpeed();

                //end of attacking, or of a delivery abandoned in idle flight
                FinishAction(distance > closeToTargetDistance ? DuckActionType.FLYIDLE : DuckActionType.REST);
            }
        }
    }

    public override void OnTriggered(Collider collider)
    {
        if (collider.gameObject.GetComponent<DuckItem>() || collider.gameObject.GetComponent<Knife>())
        {
            // Only the assigned target is grabbed; other items the duck touches are ignored.
            if (collider.gameObject == flyTarget)
            {
                //duck grabs item
                flyTarget.transform.parent = feetTransform;
                // Zeroing the local position snaps the item onto the feet. Kinematic with no
                // gravity keeps physics from pulling it away while carried.
                flyTarget.transform.localPosition = Vector3.zero;
                flyTarget.rigidbody.isKinematic = true;
                flyTarget.rigidbody.useGravity = false;

                if (flyTarget.gameObject.GetComponent<Knife>())
                {
                    // The knife's normal collider is switched off while carried and back on at
                    // release.
                    flyTarget.gameObject.GetComponent<Knife>().normalCollider.enabled = false;
                }
                isGrabbing = false;
            }
        }

        // This check runs even after a grab in the same call. A container is never carried: it
        // drops its contents and the duck goes to rest.
        if (collider.gameObject.GetComponent<LuckyDropContainer>())
        {
            if (collider.gameObject == flyTarget)
            {
                //triggered with container
                collider.gameObject.GetComponent<LuckyDropContainer>().DoDrop();
                duckBodyControl.ResetMoveSpeed();

                //end of attacking
                FinishAction(DuckActionType.REST);
            }
        }
    }

    protected override void OnStarted()
    {
        duckBodyControl.moveSpeed = attackMoveSpeed;
        dropPoint = SceneUtils.FindObject<Player>().GetDropPoint();
        PlayAnimationByName("Attacking");
        duck.DoQuack(DuckCompanion.QuackType.TWICE);
        isGrabbing = true;
    }
}
