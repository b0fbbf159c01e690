/*
 * Confuse action: the duck flies to a point offset from its target and, on arriving, starts a
 * timed confusion. For an enemy with an AITurnComponent, confusion disables its turning and forces
 * it to face away from the player. When the timer fires, StopConfusing re-enables turning, turns
 * the enemy back toward the player and ends in idle flight. If the target disappears first, the
 * pending timer is cancelled and the duck goes to rest.
 */
using UnityEngine;

public class DuckConfuse : DuckAction {
    public Vector2 extraFlyOffset;

    public float confuseTime = 2f;
    public float closeToTargetDistance = 0.3f;
    public float maximumDistanceFromPlayer = 25f;
    public float attackSpeed = 2f;


    private bool isConfusing;

    public static float extraLuckRatio = 1.5f;

    protected override void OnUpdate()
    {
        if (flyTarget != null)
        {
            // extraFlyOffset shifts the arrival point: a target at (4, 1, 0) with offset (0, 1.5)
            // makes the duck aim at (4, 2.5, 0).
            Vector3 targetPosition = flyTarget.transform.position + new Vector3(extraFlyOffset.x, extraFlyOffset.y, 0f);

            if (Vector3.Distance(targetPosition, transform.position) < closeToTargetDistance)
            {
                // isConfusing keeps DoConfuse from restarting the timer on each step while the
                // duck hovers at the target.
                if (!isConfusing)
                {
                    DoConfuse();
                }
            }
            else
            {
                duckBodyControl.MoveKinematic(targetPosition);
            }
        }
        else
        {
            CancelInvoke("StopConfusing");

            FinishAction(DuckActionType.REST);
        }
    }

    private void DoConfuse()
    {
        isConfusing = true;
        // Any earlier pending StopConfusing is cancelled, so only one timer runs.
        CancelInvoke("StopConfusing");
        Invoke("StopConfusing", confuseTime);

        // Flying attackers are only logged; nothing is done to them.
        if (flyTarget.GetComponent<AttackingFlyingEnemy>())
        {
            Logger.Log("bird");
        }
        else if (flyTarget.GetComponent<Enemy>() && flyTarget.GetComponent<AITurnComponent>())
        {
            Logger.Log("reg-enemy with turn compo");
            AITurnComponent enemyTurnComponent = flyTarget.GetComponent<AITurnComponent>();
            enemyTurnComponent.DisableTurning();
            enemyTurnComponent.TurnFromPlayerForced();
        }
    }

    private void StopConfusing()
    {
        // The target is checked for null again because it may have been destroyed during the
        // confuse time.
        if (flyTarget && flyTarget.GetComponent<AttackingFlyingEnemy>())
        {
            Logger.Log("bird");
        }
        else if (flyTarget && flyTarget.GetComponent<Enemy>() && flyTarget.GetComponent<AITurnComponent>())
        {
            AITurnComponent enemyTurnComponent = flyTarget.GetComponent<AITurnComponent>();
            enemyTurnComponent.EnableTurning();
            enemyTurnComponent.TurnToPlayerForced();
            flyTarget = null;
        }

        FinishAction(DuckActionType.FLYIDLE);
        isConfusing = true;
    }

    protected override void OnStarted()
    {
        isConfusing = false;
        duck.DoQuack(DuckCompanion.QuackType.LONG);

        duckBodyControl.moveSpeed = attackSpeed;
        PlayAnimationByName("Attacking");
    }
}
