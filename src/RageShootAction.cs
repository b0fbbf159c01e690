/*
 * Switches Morton's gun to rage settings (fire power, special recoil, shoot timeout and reload
 * time) and starts him shooting; it dispatches no next action itself.
 */
using UnityEngine;

public class RageShootAction : MortonAction
{
    //Objects, sounds
    public Gun mortonGun;
    public EnemyShootComponent mortonShootComponent;

    //Variables
    public float newShootTimeout = 1f;
    public float newFirePower = 0.5f;
    public float newRecoilAngle = 2f;
    public float newReloadTimeout = 0.3f;

    #region Setting / Reseting stuff
    protected override void OnActionFinished()
    {
        base.OnActionFinished();
        Logger.Log("leaving the rageShootAction?");
    }

    protected override void OnActionStarted()
    {
        // The values are written onto the gun and shoot component themselves, so they stay in
        // effect until something else sets them.
        mortonGun.firePower = newFirePower;
        mortonGun.SetSpecialRecoil(newRecoilAngle);
        mortonShootComponent.SetShootTimeout(newShootTimeout);
        mortonShootComponent.reloadTime = newReloadTimeout;

        morton.GetShared().EnableShooting();
        morton.GetShared().DoShoot();
    }
    #endregion setting / reset
}
