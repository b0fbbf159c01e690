/*
 * Moves Morton straight up and down a random number of times while he and his son shoot. Starting
 * plays Morton's ExtendWallThing animation. When it finishes, iTween moves named MoveUpDown
 * alternate up and down by moveUpDownAmount, and each completion calls the next step by name.
 * After the chosen number of full trips the action hands over to RegularShoot.
 */
using UnityEngine;

public class MoveUpDownAction : MortonAction
{
    //Variables
    public float upDownMoveSpeed = 0.5f;
    public int minimumUpDownCount = 1;
    public int maximumUpDownCount = 3;
    private int currentUpDownCount;
    private int randomUpDownCount;
    public float moveUpDownAmount = 5f;
    private float originalYPosition;

    protected override void OnActionStarted()
    {
        // Integer Random.Range excludes the maximum, so the defaults 1 and 3 give 1 or 2 trips.
        randomUpDownCount = Random.Range(minimumUpDownCount, maximumUpDownCount);
        currentUpDownCount = 0;

        morton.GetComponent<AITurnComponent>().TurnToPlayerForced();
        // Saved so that finishing can put Morton back at this height.
        originalYPosition = morton.transform.position.y;


        morton.GetShared().EnableShooting();
        morton.GetShared().DoShoot();
        mortonSon.GetShared().EnableShooting();
        mortonSon.GetShared().DoShoot();
        morton.OnGoingUpDown();
        morton.GetAnimationManager().AddEventListenerTo("ExtendWallThing", gameObject);
    }

    #region Animations
    public void OnAnimationDone(Animation2D animation2D)
    {
        if (animation2D.name == "ExtendWallThing")
        {
            // Removing the listener keeps later plays of the same animation from starting another
            // chain.
            morton.GetAnimationManager().RemoveEventListenerFrom("ExtendWallThing", gameObject);
            StartMovingUpDown();
        }
    }
    #endregion

    #region Sequential up and down moving
    public void StartMovingUpDown()
    {
        MoveMortonUpDown(true, "OnMovedUp");
    }

    public void OnMovedUp()
    {
        if (isActive)
        {
            MoveMortonUpDown(false, "OnMovedDown");
        }
    }

    public void OnMovedDown()
    {
        currentUpDownCount++;

        // A count of 2 runs up, down (count 1), up, down (count 2), then hands over.
        if (currentUpDownCount >= randomUpDownCount)
        {
            OnDone(MortonActionType.RegularShoot);
        }
        else
        {
            StartMovingUpDown();
        }
    }
    #endregion end

    protected override void OnActionFinished()
    {
        iTween.StopByName(morton.gameObject, "MoveUpDown");
        // Stopping mid-tween would leave Morton off his height, so his y is reset to the saved
        // value.
        morton.transform.position = new Vector3(morton.transform.position.x, originalYPosition, morton.transform.position.z);

        base.OnActionFinished();
    }

    private void MoveMortonUpDown(bool moveUp, string onComplete)
    {
        iTween.MoveBy(morton.gameObject, new ITweenBuilder().SetAmount(new Vector3(0, moveUp ? moveUpDownAmount : -moveUpDownAmount)).SetSpeed(upDownMoveSpeed).SetOnComplete(onComplete).SetOnCompleteTarget(gameObject).SetName("MoveUpDown").SetEaseType(iTween.EaseType.linear).Build());
    }
}
