/*
 * Slows time and sends the son running to the spot in front of Morton while Morton shoots; when
 * the son arrives he stops moving and shoots too. It dispatches no next action itself.
 */
using UnityEngine;

public class SonInFrontOfMortonAction : MortonAction
{
    protected override void OnActionStarted()
    {
        GetComponent<SlomoComponent>().DoSlomo(true);
        MoveMortonSonInfrontOfMorton();

        morton.GetShared().EnableShooting();
        morton.GetShared().DoShoot();
    }

    public void OnSonMovingDone()
    {
        mortonSon.GetShared().OnMovingDone();
        mortonSon.GetShared().EnableShooting();
        mortonSon.GetShared().DoShoot();
    }

    protected override void OnActionFinished()
    {
        base.OnActionFinished();
        // The name matches the tween started in MoveMortonSonInfrontOfMorton, so leaving mid-run
        // halts the son where he is.
        iTween.StopByName(mortonSon.gameObject, "SonRunningBack");
    }

    private void MoveMortonSonInfrontOfMorton()
    {
        mortonSon.GetShared().OnMove();
        iTween.MoveTo(mortonSon.gameObject, new ITweenBuilder().SetPosition(morton.GetInFrontOfMortonPosition().position).SetSpeed(mortonSon.moveSpeed).SetOnCompleteTarget(gameObject).SetName("SonRunningBack").SetOnComplete("OnSonMovingDone").SetEaseType(iTween.EaseType.linear).Build());
    }
}
