/*
 * Boss that always passes damage 1 to the base hit handler and starts the roulette cut scene on
 * every hit once its health is below five.
 */
using UnityEngine;

public class RouletteBossEnemy : BossEnemy {

	public CutSceneManager rouletteCutScene;
	public int luckAmount = 7;

	public override void OnHit(float onHitPositionY, int damage = 1) {
		base.OnHit(onHitPositionY, 1);
		if (this.health < 5) {
			rouletteCutScene.StartCutScene(true);
		}
	}

	public override void OnDie() {
		lootContainer.Drop();
		Destroy(gameObject);
	}

	public int GetLuck() {
		return luckAmount;
	}
}
