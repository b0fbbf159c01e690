/*
 * Makes an enemy fire on its own. After each shot, FixedUpdate counts down a cooldown in physics
 * steps and calls DoShoot when it reaches zero. Pausing and resuming keep the remaining count. The
 * stop variants also disable shooting, and some cancel the pending reload.
 */
using UnityEngine;

public class EnemyShootComponent : ShootComponent
{

    bool shootCoolDownActive = false;
    float shootCoolDown = 0;

    protected override void OnShot()
    {
        // Seconds are converted to fixed steps. For example, 1 s at a 0.02 s step gives 50 steps.
        shootCoolDown = shootTimeout * (1 / Time.fixedDeltaTime);
        shootCoolDownActive = true;
        shootState = ShootState.NORMAL;

        if (bulletsLeft > 0) {
            DispatchMessage("AddBulletShell", false);
        }
    }

    public void FixedUpdate()
    {

        if (shootCoolDownActive)
        {
            if (shootCoolDown > 0)
            {
                shootCoolDown--;
            }
            else
            {

                shootCoolDownActive = false;
                DoShoot();
            }
        }
    }

    /// <summary>
    /// Pauses the shooting.
    /// </summary>
    public void PauseShooting()
    {
        shootCoolDownActive = false;
    }

    public void ResumeShooting()
    {
        // With cooldown left, resuming continues the countdown; at zero it fires at once.
        if (shootCoolDown > 0)
        {
            shootCoolDownActive = true;
        } else {
            DoShoot();
        }
    }

    public override void OnReloadDone()
    {
		shootState = ShootState.WHEELSPINNING;
		onReloadDoneSound.Play(true);
        Invoke("OnWheelSpinningDone", 0.25f);
    }

    private void OnWheelSpinningDone()
    {
        ResetShooting();
        DispatchMessage("OnReloadingFinished");
    }

    /// <summary>
    /// Stops the shooting. You can resume unless bullet still reloading.
    /// </summary>
    public void StopShooting()
    {
        shootState = ShootState.DISABLED;
        PauseShooting();
    }

    /// <summary>
    /// Stops the shooting and cancels any pending reload and wheel spinning.
    /// </summary>
    public void ForceStopShooting()
    {
        StopShooting();
        CancelInvoke("ReloadBullet");
        // OnReloadDone sets the wheel-spinning state and plays its sound. The follow-up it
        // schedules is then cancelled, so ResetShooting and OnReloadingFinished are skipped.
        OnReloadDone();
        CancelInvoke("OnWheelSpinningDone");
    }

    /// <summary>
    /// Stops the shooting and Cancels reloading process
    /// </summary>
    public void StopShootingAndReloading()
    {
        StopShooting();
        CancelInvoke("ReloadBullet");
    }

    /// <summary>
    /// The cooldown is cleared and stopped, so the new timeout only counts from the next shot.
    /// </summary>
    public void SetShootTimeout(float newShootTimeout)
    {
        shootTimeout = newShootTimeout;
        shootCoolDown = 0;
        shootCoolDownActive = false;
    }
}
