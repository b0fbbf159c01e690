/*
 * Gunman with a table shield. While wandering it patrols and carries the shield; on activation it
 * stops, faces the player and flips the shield to -90 degrees. EnemyShield's OnFlipped callback
 * then drives the next step: after shieldHoldTimeout it flips the shield fast to 0 and fires when
 * that flip ends. A reload flips the shield to 0, and when the reload finishes it flips back to
 * -90. Deactivation flips the shield fast to 0 and returns to wandering once the flip completes.
 * OnFlipped removes this listener each time, so each handled flip adds it again first.
 */
using UnityEngine;

public class ShootEnemyShield : Enemy
{
    protected enum State
    {
        WANDERING,
        SPOTTED_PLAYER,
        SHOOTING,
        RELOADING,
        PLACED_SHIELD,
        FLIPPING_SHIELD,
        FLIPPING_SHIELD_BACK,
    }

    public EnemyShield shield;
    protected EnemyShootComponent shootComponent;
    protected PatrolComponent patrolComponent;
    protected Player player;
    protected State state;
    private GameObject holdingShield;
    private bool hasSpottedPlayer;
    public float shieldHoldTimeout = 2f;
    public float shieldTimeout = 5f;

    public void Start()
    {
        shootComponent = GetComponentInChildren<EnemyShootComponent>();
        shootComponent.AddEventListener( gameObject );
        player = SceneUtils.FindObject<Player>();
        patrolComponent = GetComponent<PatrolComponent>();
        holdingShield = transform.Find( "BodyContainer/HoldingShield" ).gameObject;
        // Hidden here, but WANDERING, entered a few lines below, shows it again.
        holdingShield.active = false;
        SwitchState( State.WANDERING );
    }

    private void Update()
    {
    }

    protected override void OnActivated()
    {
        // Ignored while shooting or placed, so a repeated activation does not restart the cycle in
        // the middle of firing.
        if (state != State.PLACED_SHIELD && state != State.SHOOTING)
        {
            shootComponent.ResetState();
            SwitchState(State.SPOTTED_PLAYER);
            hasSpottedPlayer = true;
        }
    }

    public override void OnDie()
    {
        if ( isDead )
            return;
        base.OnDie();
        shootComponent.ForceStopShooting();
    }

    public void OnReloadingFinished()
    {
        SwitchState(State.FLIPPING_SHIELD);
    }

    public void OnRequestReload()
    {
        SwitchState(State.RELOADING);
    }

    protected override void OnDeactivated()
    {
        shootComponent.ForceStopShooting();
        // Cancels a pending DoShooting so a deactivated enemy does not switch into SHOOTING later.
        CancelInvoke( "DoShooting" );
        shield.AddEventListener( gameObject );
        shield.FlipFast( 0 );
        SwitchState( State.FLIPPING_SHIELD_BACK );
    }

    protected void SwitchState( State newState )
    {
        // state must be set before the switch: SPOTTED_PLAYER calls into FLIPPING_SHIELD, and that
        // inner state must be the one left behind. Setting it afterwards would overwrite it with
        // SPOTTED_PLAYER.
        state = newState;
        switch ( newState )
        {
            case State.WANDERING:
                animationManager.PlayAnimationByName( "Walking-Idle" );
                holdingShield.active = true;
                if ( patrolComponent )
                {
                    patrolComponent.StartPatroling();
                }
                break;
            case State.SPOTTED_PLAYER:
                holdingShield.active = false;
                if ( patrolComponent )
                {
                    patrolComponent.StopPatroling();
                }
                bodyControl.Turn( ( int )MathUtils.GetHorizontalDirection( player.transform.position, transform.position ) );
                bodyControl.Move( 0 );
                animationManager.PlayAnimationByName( "Standing-Idle" );
                shield.active = true;
                holdingShield.active = false;
                SwitchState(State.FLIPPING_SHIELD);
                break;
            case State.SHOOTING:
                shield.AddEventListener(gameObject);
                shield.FlipFast(0);
                break;
            case State.PLACED_SHIELD:
                shootComponent.DoShoot();
                break;
            case State.FLIPPING_SHIELD:
                shield.AddEventListener(gameObject);
                shield.Flip(-90);
                break;
            case State.RELOADING:
                shield.Flip(0);
                bodyControl.Move(0f);
                animationManager.PlayAnimationByName("Standing-Reload");
                shootComponent.Reload();
                break;
        }
    }

    public override Transform GetVitalPoint()
    {
        // Looks up a "VitalPoint" child directly under this object on every call and ignores the
        // field the base clears on death, so it keeps returning the point after death.
        return transform.Find( "VitalPoint" );
    }

    public void OnShot()
    {
        animationManager.PlayAnimationByName( "Standing-Shooting" );
    }

    public void OnReloadBullet()
    {
        animationManager.PlayAnimationByName( "Standing-Reloading" );
    }

    /// <summary>
    /// For example, after activation the state is FLIPPING_SHIELD. With the default 2 s hold, the
    /// enemy fires shieldHoldTimeout plus the fast flip time after the shield reaches -90.
    /// </summary>
    public void OnFlipped( EnemyShield enemyShield )
    {
        if ( state == State.SHOOTING )
        {
            shootComponent.DoShoot();
        }
        else if ( state == State.FLIPPING_SHIELD )
        {
            Invoke( "DoShooting", shieldHoldTimeout );
        }
        else if ( state == State.FLIPPING_SHIELD_BACK )
        {
            shield.active = false;
            SwitchState( State.WANDERING );
        }
        enemyShield.RemoveEventListener( gameObject );
    }

    private void DoShooting()
    {
        SwitchState( State.SHOOTING );
    }
}
