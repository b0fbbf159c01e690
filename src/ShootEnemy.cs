/*
 * Gunman run by a small state machine. Start enters startState, and activation moves a wandering
 * enemy to SPOTTED_PLAYER, which turns it toward the player and resumes shooting when activated.
 * Events from the shoot component switch it to RELOADING and back, and drive the shooting and
 * reloading animations. Deactivation stops shooting and reloading, returns to WANDERING and plays
 * the idle animation 0.7 s later. A player bullet entering its trigger while it is in idleState
 * also sends it to SPOTTED_PLAYER.
 */
using UnityEngine;

public class ShootEnemy : Enemy
{
    public enum State
    {
        WANDERING,
        SPOTTED_PLAYER,
        SHOOTING,
        RELOADING,
        STANDING,
        SHIELDING,
    }

    protected EnemyShootComponent shootComponent;
    protected Player player;
    /// <summary>
    /// Only SPOTTED_PLAYER and RELOADING trigger actions in SwitchState; every other state is just
    /// recorded.
    /// </summary>
    protected State state;
    public State startState;
    public State idleState;

    private BulletShellSpawner bulletShellSpawner;

    public override void Start()
    {
        bulletShellSpawner = GetComponent<BulletShellSpawner>();
        shootComponent = GetComponentInChildren<EnemyShootComponent>();
        shootComponent.AddEventListener( gameObject );
        player = SceneUtils.FindObject<Player>();
        // Runs in Start, after Enemy.Awake has found bodyControl and after player is set, both of
        // which SPOTTED_PLAYER uses.
        SwitchState(startState);
    }

    protected override void OnActivated()
    {
        if ( state == State.WANDERING )
        {
            if ( shootComponent )
            {
                shootComponent.ResetState();
            }
            SwitchState( State.SPOTTED_PLAYER );
        }

        // On each activation where the luck check gives UNLUCKY, Range(0, 3) yields 0, 1 or 2, so
        // there is a one-in-three chance to send the duck companion to confuse this enemy. A
        // DuckCompanion must then be in the scene.
        if ( player &&
            LuckUtil.AssertWhichLuckTypeWillBeApplied( player.GetLuck(), DuckConfuse.extraLuckRatio, true ) == LuckTypes.UNLUCKY )
        {
            var confuseRoll = UnityEngine.Random.Range( 0, 3 );
            if ( confuseRoll == 0 )
            {
                SceneUtils.FindObject<DuckCompanion>().SwitchDuckActionAndSetFlyTarget( DuckActionType.CONFUSE, gameObject );
            }
        }
    }

    public override void OnDie()
    {
        // Stops a second direct OnDie call from repeating the death sequence and the extra stop of
        // the shoot component.
        if ( isDead )
            return;
        base.OnDie();
        shootComponent.ForceStopShooting();
    }

    public void OnReloadingFinished()
    {
        // A reload that finishes after deactivation leaves the state at RELOADING instead of
        // resuming fire.
        if ( IsActivated() )
        {
            SwitchState( State.SPOTTED_PLAYER );
        }
    }

    public void OnRequestReload()
    {
        SwitchState(State.RELOADING);
    }

    protected override void OnDeactivated()
    {
        shootComponent.StopShootingAndReloading();
        SwitchState( State.WANDERING );
        CancelInvoke( "PlayIdleAnimation" );
        Invoke( "PlayIdleAnimation", 0.7f );
    }

    protected virtual void SwitchState(State newState)
    {
        switch ( newState )
        {
            case State.WANDERING:
                break;
            case State.SPOTTED_PLAYER:
                // The turn uses the horizontal direction worked out from the player and enemy
                // positions. The state is recorded even when not activated, but shooting resumes
                // only if activated.
                bodyControl.Turn((int)MathUtils.GetHorizontalDirection( player.transform.position, transform.position ) );
                if ( IsActivated() )
                {
                    shootComponent.ResumeShooting();
                }
                break;
            case State.RELOADING:
                // Spawning shells before reloading needs a BulletShellSpawner on the same object.
                bulletShellSpawner.SpawnBulletShells();
                shootComponent.Reload();
                break;
        }
        state = newState;
    }

    public void OnShot()
    {
        animationManager.PlayAnimationByName( "Shooting", false );
        // The gun flash plays only while bullets remain after the shot.
        if ( shootComponent.GetBulletsLeft() > 0 )
        {
            animationManager.PlayIndependentAnimationByName( "GunFlash", true, false );
        }
    }

    public void OnStopShooingAnimation()
    {
        animationManager.PlayAnimationByName( "InBetweenActionAnimation", false );
    }

    public void OnReloadBullet()
    {
        animationManager.PlayAnimationByName( "Reloading", true );
    }

    public override void DoAttack()
    {
        SwitchState( State.SPOTTED_PLAYER );
    }

    public void OnTriggerEnter( Collider coll )
    {
        var bullet = coll.gameObject.GetComponent<PlayerBullet>();
        // Only a PlayerBullet wakes it, and only while the current state equals the idleState
        // chosen in the inspector.
        if ( bullet && state == idleState )
        {
            SwitchState( State.SPOTTED_PLAYER );
        }
    }

    protected void PlayIdleAnimation()
    {
        animationManager.PlayAnimationByName( "IdleInActive", true );
    }
}
