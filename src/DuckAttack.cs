/*
 * Attack action: the duck flies kinematically toward its fly target. When its trigger touches that
 * same enemy, the enemy dies and the action finishes into a rest. If the target is gone, it ends
 * in idle flight instead.
 */
using UnityEngine;

public class DuckAttack : DuckAction {

    public float attackSpeed = 2f;

    public override void OnTriggered(Collider collider)
    {
        //hit a baddie
        if (collider.gameObject.GetComponent<Enemy>() && flyTarget == collider.gameObject)
        {
            // Only the assigned target counts; touching any other enemy does nothing.
            Enemy enemy = flyTarget.GetComponent<Enemy>();
            enemy.OnDie();
            enemy = null;
            flyTarget = null;
            FinishAction(DuckActionType.REST);
        }
    }

    protected override void OnUpdate()
    {
        if (flyTarget != null)
        {
            duckBodyControl.MoveKinematic(flyTarget.transform.position);
        }
        else
        {
            //end of action
            FinishAction(DuckActionType.FLYIDLE);
        }
    }

    protected override void OnStarted()
    {
        PlayAnimationByName("Attacking");
        duck.DoQuack(DuckCompanion.QuackType.LONG);

        duckBodyControl.moveSpeed = attackSpeed;
    }
}
