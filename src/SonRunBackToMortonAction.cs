/*
 * Sends the son, not shooting and not turning, to whichever listed target lies farthest from him
 * along x. On arrival he may turn again and the action hands over to RegularShoot.
 */
using UnityEngine;

public class SonRunBackToMortonAction : MortonAction
{
    //Objects, variables
    public Transform[] mortonSonMoveTargets;
    private Transform currentMortonSonMoveTarget;

    #region Starting / ending
    protected override void OnActionStarted()
    {
        base.OnActionStarted();

        mortonSon.GetShared().StopShooting();
        mortonSon.GetComponent<AITurnComponent>().enabled = false;
        currentMortonSonMoveTarget = FindMoveTarget();
        MoveSon(currentMortonSonMoveTarget);
    }

    public void OnMortonSonMoveDone()
    {
        mortonSon.GetShared().OnMovingDone();
        mortonSon.GetComponent<AITurnComponent>().enabled = true;
        OnDone(MortonActionType.RegularShoot);
    }

    protected override void OnActionFinished()
    {
        base.OnActionFinished();
        // Leaving mid-run stops the tween and restores the son's moving state and turning, just as
        // arrival would.
        iTween.StopByName(mortonSon.gameObject, "MortonSonMove");
        mortonSon.GetShared().OnMovingDone();
        mortonSon.GetComponent<AITurnComponent>().enabled = true;
    }
    #endregion end

    private void MoveSon(Transform moveTarget)
    {
        mortonSon.GetShared().OnMove();
        iTween.MoveTo(mortonSon.gameObject, new ITweenBuilder().SetPosition(new Vector3(moveTarget.position.x, mortonSon.transform.position.y, mortonSon.transform.position.z)).SetSpeed(mortonSon.moveSpeed).SetName("MortonSonMove").SetOnComplete("OnMortonSonMoveDone").SetOnCompleteTarget(gameObject).SetEaseType(iTween.EaseType.linear).Build());
    }

    private Transform FindMoveTarget()
    {
        // Strict greater-than keeps the first of equally far targets, and an empty array returns
        // null. For example, targets at x -5 and 5 with the son at 3 give distances 8 and 2, so -5
        // is chosen.
        float highestDistance = float.MinValue;
        Transform moveTarget = null;
        foreach (Transform moveT in mortonSonMoveTargets)
        {
            float newDistance = Mathf.Abs(moveT.position.x - mortonSon.transform.position.x);
            if (newDistance > highestDistance)
            {
                highestDistance = newDistance;
                moveTarget = moveT;
            }
        }
        return moveTarget;
    }
}
