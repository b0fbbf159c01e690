/*
 * Has the son push Morton to the next of a fixed list of x positions while the son shoots. On
 * arrival Morton turns and shoots again. After a random 3 to 5 seconds the action hands over to
 * SonRunsBackToMorton, if it is still active.
 */
using UnityEngine;

public class PushMortonAction : MortonAction
{
    //Objects, variables
    public Transform[] moveTargets;
    private Transform currentMortonMoveTarget;
    private int currentMoveTargetIndex;
    public float minimumSonMoveTimeout = 3f;
    public float maximumSonMoveTimeout = 5f;

    #region Starting / Ending
    protected override void OnActionStarted()
    {
        currentMortonMoveTarget = moveTargets[currentMoveTargetIndex];
        // The index survives between runs, so with three targets successive pushes go to 0, 1, 2,
        // 0 and so on.
        currentMoveTargetIndex++;
        if(currentMoveTargetIndex >= moveTargets.Length)
        {
            currentMoveTargetIndex = 0;
        }

        MoveMorton(currentMortonMoveTarget);
        mortonSon.GetShared().EnableShooting();
        mortonSon.GetShared().DoShoot();
    }

    public void OnMortonMoveDone ()
    {
        morton.GetComponent<AITurnComponent>().enabled = true;
        morton.GetShared().OnMovingDone();
        morton.GetShared().EnableShooting();
        morton.GetShared().DoShoot();
        
        Invoke("MoveMortonSon", Random.Range(minimumSonMoveTimeout, maximumSonMoveTimeout));
    }

    protected override void OnActionFinished()
    {
        base.OnActionFinished();

        CancelInvoke("MoveMortonSon");
    }
    #endregion end

    private void MoveMortonSon()
    {
        if(isActive)
        {
            OnDone(MortonActionType.SonRunsBackToMorton);
        }
    }

    private void MoveMorton (Transform moveTarget)
    {
        morton.GetShared().OnMove();
        mortonSon.DoPush();
        // Turning is off during the slide and switched back on in OnMortonMoveDone.
        morton.GetComponent<AITurnComponent>().enabled = false;
        // Only x changes; Morton keeps his height and depth.
        iTween.MoveTo(morton.gameObject, new ITweenBuilder().SetPosition(new Vector3(moveTarget.position.x, morton.transform.position.y, morton.transform.position.z)).SetSpeed(morton.moveSpeed).SetOnComplete("OnMortonMoveDone").SetOnCompleteTarget(gameObject).SetEaseType(iTween.EaseType.linear).Build());
	}
}
