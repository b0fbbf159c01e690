using UnityEngine;

/// <summary>
/// A flying enemy, the duck companion's own foe: when it wakes the duck is sent to attack it, and
/// DuckAttack kills it on touch. DuckConfuse does not turn it away.
/// </summary>
public class AttackingFlyingEnemy : Enemy
{
	protected override void OnActivated()
	{
		SceneUtils.FindObject<DuckCompanion>().SwitchDuckActionAndSetFlyTarget(DuckActionType.ATTACK, gameObject);
	}

	protected override void OnDeactivated()
	{
	}
}
