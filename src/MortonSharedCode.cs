/*
 * Shooting and animation logic used by MortonSon, placed between the shoot component, whose events
 * it listens to, and the animation manager. DoShoot fires while bullets remain and otherwise
 * reloads. OnRequestReload plays the reload animation, and OnReloadingFinished shoots again, so
 * shooting keeps going until a Stop method or OnDie clears canShoot.
 */
using UnityEngine;

public class MortonSharedCode : MonoBehaviour {

	private AnimationManager2D animationManager;
	private EnemyShootComponent shootComponent;

	public bool isDead;

	/// <summary>
	/// Gate checked by DoShoot; both Stop methods and OnDie clear it, and only EnableShooting
	/// restores it.
	/// </summary>
	private bool canShoot = true;

	private void Awake() {
		animationManager = GetComponentInChildren<AnimationManager2D>();
		shootComponent = GetComponentInChildren<EnemyShootComponent>();
		shootComponent.AddEventListener(gameObject);
	}

	private void Update() {
	}
	
	public void OnMove() {
		if (!isDead) {
			animationManager.PlayAnimationByName("Running", true);
		}
	}

	public void OnMovingDone() {
		if (!isDead) {
			animationManager.PlayAnimationByName("Idle");
		}
	}

	public void StopShootingAndReloading() {
		canShoot = false;
		shootComponent.StopShootingAndReloading();
	}

	public void StopShooting() {
		canShoot = false;
		shootComponent.StopShooting();
	}

	public void EnableShooting() {
		canShoot = true;
		shootComponent.ResetState();

	}

	public void DoShoot() {
		if (canShoot && !isDead) {
			if (shootComponent.GetBulletsLeft() > 0) {
				shootComponent.ResumeShooting();
			} else {
				shootComponent.Reload();
			}
		} else {
			Logger.Log("cannot shoot ? ");
		}
	}

	public void OnRequestReload() {
		GetComponent<BulletShellSpawner>().SpawnBulletShells();
		if (!isDead) {
			animationManager.PlayAnimationByName("Reloading", true);
		}
		shootComponent.Reload();
	}
	
	public void OnShot() {
		if (!isDead) {
			animationManager.PlayAnimationByName("Shooting", true);
			
			// The flash plays only while rounds remain after this shot.
			if (shootComponent.GetBulletsLeft() > 0) {
				animationManager.PlayIndependentAnimationByName("GunFlash", true);
			}
		}
	}
	
	public void OnReloadingFinished() {
		DoShoot ();
	}

	public void OnDie() {
		isDead = true;
		StopShootingAndReloading();
	}
}
