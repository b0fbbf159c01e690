using UnityEngine;

/// <summary>
/// A flying enemy, the duck companion's own foe: when it wakes the duck is sent to attack it, and
/// DuckAttack kills it on touch. DuckConfuse does not turn it away. It patrols with its
/// FlyPatrolComponent while awake.
/// </summary>
public class AttackingFlyingEnemy : Enemy
{
	protected override void OnActivated()
	{
		GetComponent<FlyPatrolComponent>().StartPatroling();
		SceneUtils.FindObject<DuckCompanion>().SwitchDuckActionAndSetFlyTarget(DuckActionType.ATTACK, gameObject);
	}

	protected override void OnDeactivated()
	{
		GetComponent<FlyPatrolComponent>().StopPatroling();
	}
}
