/*
 * Keeps Morton and his son shooting for a random 4 to 6 seconds, then picks the next action at
 * random.
 */
using UnityEngine;

public class RegularShootAction : MortonAction
{
    //Variables
    public float minimumRandomShootTime = 4f;
    public float maximumRandomShootTime = 6f;
    public int minimumHealthRequiredForPushAction = 25;

    #region Starting / ending
    protected override void OnActionStarted()
    {
        morton.GetShared().EnableShooting();
        morton.GetShared().DoShoot();
        mortonSon.GetShared().EnableShooting();
        mortonSon.GetShared().DoShoot();

        Invoke("ExitRegularShootAction", Random.Range(minimumRandomShootTime, maximumRandomShootTime));
    }
    #endregion end

    #region Going to next action
    protected override void OnActionFinished()
    {
        base.OnActionFinished();

        // Cancelling keeps an interrupted action from picking a next action later.
        CancelInvoke("ExitRegularShootAction");
    }

    private void ExitRegularShootAction()
    {
        int chosenAction = 0;
        // Above the health threshold the draw is 0 to 2, each of three actions one in three. At or
        // below it the draw is 0 or 1, so PushMorton is never chosen.
        if (morton.health > minimumHealthRequiredForPushAction)
        {
            chosenAction = Random.Range(0, 3);
        }
        else
        {
            chosenAction = Random.Range(0, 2);
        }

        if(chosenAction == 0)
        {
            OnDone(MortonActionType.MortonGoesUp);
        }
        else if(chosenAction == 1)
        {
            OnDone(MortonActionType.CallSupport);
        }
        else
        {
            OnDone(MortonActionType.PushMorton);
        }
    }
    #endregion
}
