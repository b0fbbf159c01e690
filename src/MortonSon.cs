/*
 * Enemy that blinks and forwards damage to listeners as OnSonHit rather than handling it in its
 * own OnHit. On death it stops its shooting, turning and movement tweens, plays its death
 * animation and disables its collider.
 */
using UnityEngine;

public class MortonSon : Enemy {

	public float moveSpeed = 1;
	private MortonSharedCode sharedCode;

	public override void Awake() {
		base.Awake();
		sharedCode = GetComponent<MortonSharedCode>();
	}

	public override void OnHit(float onHitPositionY, int damage) {
		if (onHitSound) {
			onHitSound.Play();
		}

		ShowBlood(onHitPositionY);

		// Sound and blood still play after death; only the blink is skipped.
		if (!isDead) {
		    blinkSprites.ForEach(
                delegate(Blink2D blinkSprite) {
			        blinkSprite.Blink();
		        }
            );
		}

		DispatchMessage("OnSonHit", damage);
	}
	
	public override void OnDie() {
		base.OnDie();
		DispatchMessage("OnUnstuckKnife", null);

		GetComponent<MortonSharedCode>().OnDie();
		GetComponent<AITurnComponent>().enabled = false;
		iTween.StopByName(gameObject,"MortonSonMove");
		iTween.StopByName(gameObject, "SonRunningBack");
		animationManager.PlayAnimationByName("Death", false);

		collider.enabled = false;
	}

	public void DoPush() {
		animationManager.PlayAnimationByName("Push",true);
	}

	public MortonSharedCode GetShared() {
		return sharedCode;
	}

	public override void OnReallyDie() {
	}

	protected override void OnActivated() {
	}

	protected override void OnDeactivated() {
	}
}
