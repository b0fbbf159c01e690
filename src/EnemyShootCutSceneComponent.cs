/*
 * Turns the given enemy to face left and fires its child EnemyShootComponent. After deactivateTime
 * seconds it forces the shooting to stop and finishes.
 */
using UnityEngine;

public class EnemyShootCutSceneComponent : CutSceneComponent {

	public ShootEnemy shootEnemy;
	public float deactivateTime = 2f;

	private EnemyShootComponent enemyShootComponent;

	void Awake () {
		// Cached in Awake, so shootEnemy has to be assigned before the object wakes.
		this.enemyShootComponent = this.shootEnemy.GetComponentInChildren<EnemyShootComponent>();
	}

	public override void OnActivated () {
		this.shootEnemy.GetComponent<AITurnComponent>().Turn(Direction.LEFT);
		this.enemyShootComponent.DoShoot();
		Invoke("DeActivate", this.deactivateTime);
	}

	public override void OnDeActivated () {
		this.enemyShootComponent.ForceStopShooting();
		this.OnFinished();
	}

}
