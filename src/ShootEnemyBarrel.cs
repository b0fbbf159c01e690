/*
 * Enemy that hides in a barrel and slides out to shoot. SwitchState tweens it between its start
 * position and outsideBarrel, and while a tween runs isBusy blocks further switches. Arriving
 * outside starts shooting, and arriving back inside disables its collider. With a LuckTrigger
 * child it stays hidden until OnUnLuckTriggered, and activation, deactivation and IsActivated all
 * wait for that. Death destroys the parent object, not just this one.
 */
using UnityEngine;

public class ShootEnemyBarrel : Enemy
{
    protected enum State
    {
        INACTIVE,
        IN_BARREL,
        RELOAD_IN_BARREL,
        SHOOTING_OUTSIDE_BARREL,
    }

    protected EnemyShootComponent shootComponent;
    protected Player player;
    protected State state;

    public Transform outsideBarrel;
    public float hideTimeout = 5f;
    public float transitionTime = 0.5f;
    /// <summary>
    /// Captured in Start, so the hiding spot is wherever the enemy starts; both INACTIVE and
    /// IN_BARREL tween back here.
    /// </summary>
    private Vector3 originalPosition;
    private LuckTrigger luckTrigger;
    private bool hasUnluckApplied;
    /// <summary>
    /// True while a move tween runs; SwitchState is ignored until the tween callback, or the sleep
    /// that stops the move, clears it.
    /// </summary>
    private bool isBusy;

    public void Start()
    {
        originalPosition = transform.position;
        luckTrigger = GetComponentInChildren<LuckTrigger>();
        if ( luckTrigger )
        {
            luckTrigger.AddEventListener( gameObject );
        }
        shootComponent = GetComponentInChildren<EnemyShootComponent>();
        shootComponent.AddEventListener( gameObject );
        player = SceneUtils.FindObject<Player>();
        SwitchState( State.INACTIVE );
    }

    protected override void OnActivated()
    {
        // Before the unlucky event, activation does nothing here. OnUnLuckTriggered calls this
        // method again later if the base still reports the enemy as activated.
        if ( luckTrigger == null || hasUnluckApplied )
        {
            if ( isDead || isBusy )
                return;
            shootComponent.ResetState();
            // Re-adds the listener that OnDeactivated removes, so shoot events reach this enemy
            // again.
            shootComponent.AddEventListener( gameObject );
            SwitchState( State.SHOOTING_OUTSIDE_BARREL );
        }

    }

    public void OnReloadingFinished()
    {
        if ( base.IsActivated() )
        {
            SwitchState(State.SHOOTING_OUTSIDE_BARREL);
        }
    }

    public void OnRequestReload()
    {
        // Goes through the IsActivated override, so reload requests are ignored until the luck
        // condition holds.
        if ( base.IsActivated() )
        {
            SwitchState(State.RELOAD_IN_BARREL);
        }
    }

    public override void OnDie()
    {
        base.OnDie();
        shootComponent.ForceStopShooting();
    }

    public override void OnReallyDie()
    {
        DispatchMessage( "OnBeforeEnemyDies" );
        DoDrop();
        if (hat)
        {
            hat.OnDied();
        }
        // Destroys transform.parent, so the enemy must have a parent; the parent and everything
        // under it are removed.
        Destroy( transform.parent.gameObject );
    }

    protected override void OnDeactivated()
    {
        if (hasUnluckApplied || luckTrigger == null)
        {
            iTween.StopByName(gameObject, "Outside");
            // Stopping the move ends it, so the switch below and later activations are not refused.
            isBusy = false;
            shootComponent.RemoveEventListener( gameObject );
            shootComponent.StopShootingAndReloading();
            SwitchState(State.INACTIVE);
        }
    }

    public void OnUnLuckTriggered()
    {
        hasUnluckApplied = true;
        // Calls OnActivated directly, without the activationTimeout delay, when the unlucky event
        // arrives after activation.
        if ( state == State.INACTIVE && IsActivated() )
        {
            OnActivated();
        }
    }

    protected void SwitchState( State newState )
    {
        // Switches made while busy are dropped, not queued. For example, a reload request during
        // the slide-out is lost and the state stays SHOOTING_OUTSIDE_BARREL.
        if ( isDead || isBusy )
            return;
        switch ( newState )
        {
            case State.INACTIVE:
            case State.IN_BARREL:
                iTween.MoveTo( gameObject, new ITweenBuilder()
                    .SetTime( transitionTime )
                    .SetPosition( originalPosition )
                    .SetOnCompleteTarget( gameObject )
                    .SetOnComplete( "OnInBarrel" )
                    .SetName( "Inside" ).Build() );
                isBusy = true;
                break;
            case State.RELOAD_IN_BARREL:
                // The inner call starts the tween, sets isBusy and sets state to IN_BARREL. Reload
                // then starts while the tween is still running, and the line after the switch
                // overwrites state with RELOAD_IN_BARREL.
                SwitchState( State.IN_BARREL );
                shootComponent.Reload();
                break;
            case State.SHOOTING_OUTSIDE_BARREL:
                // The collider is turned on before sliding out so the enemy can be hit outside;
                // OnInBarrel turns it off once it is back in.
                collider.enabled = true;
                iTween.MoveTo( gameObject, new ITweenBuilder()
                    .SetTime( transitionTime )
                    .SetPosition( outsideBarrel.position )
                    .SetOnCompleteTarget( gameObject )
                    .SetName( "Outside" )
                    .SetOnComplete( "OnOutsideBarrel" )
                    .Build() );
                isBusy = true;
                break;
        }
        state = newState;
    }

    private void OnInBarrel()
    {
        isBusy = false;
        collider.enabled = false;
    }

    private void OnOutsideBarrel()
    {
        isBusy = false;
        // Shooting starts only once the enemy has reached outsideBarrel.
        shootComponent.DoShoot();
    }

    public void OnShot()
    {
        animationManager.PlayAnimationByName( "Standing-Shooting" );
    }

    public void OnListenerTrigger( Collider coll )
    {
        // Destroys any Bullet reported to this listener.
        var bullet = coll.gameObject.GetComponent<Bullet>();
        if ( bullet )
        {
            GameObject.Destroy( bullet.gameObject );
        }
    }

    /// <summary>
    /// With a luck trigger it also requires the unlucky event, so reload callbacks are ignored before
    /// it.
    /// </summary>
    public override bool IsActivated()
    {
        return base.IsActivated() && ( hasUnluckApplied || luckTrigger == null );
    }
}
