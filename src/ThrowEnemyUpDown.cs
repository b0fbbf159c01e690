/*
 * Axe thrower. Activation from WANDERING switches to SPOTTED_PLAYER, which turns it to the player
 * and calls DoThrow. DoThrow picks the up or down throw animation at random and registers for its
 * completion; OnAnimationDone then spawns the item at the matching transform and schedules the
 * next DoThrow after throwItemTimeout. The loop keeps going while the enemy is activated.
 * Deactivation cancels pending throws, returns to WANDERING and plays the idle animation after 0.7
 * s. An unlucky player may also send the duck to confuse it on activation.
 */
using UnityEngine;

/**
 * Alles wat er moet gebeuren als de axed-guy naar beneden axed. (geen arcs of zo, dat zijn kids stuff). 
 */
public class ThrowEnemyUpDown : Enemy
{
    public enum State
    {
        WANDERING,
        SPOTTED_PLAYER,
        THROWING,
        STANDING,
    }

    public Transform specialItemThrowUpTransform;
    public Transform specialItemThrowDownTransform;
    public SpecialItem throwItemPrefab;

    protected Player player;
    protected State state;
    protected State stateBeforeInterruption;
    public State idleState;
    public float throwItemTimeout = 2;

    public override void Start()
    {
        player = SceneUtils.FindObject<Player>();
        // Repeats the lookup Enemy.Awake already made.
        bodyControl = GetComponent<BodyControl>();
        SwitchState( State.WANDERING );
    }

    protected override void OnActivated()
    {
        if ( state == State.WANDERING )
        {
            SwitchState( State.SPOTTED_PLAYER );
        }

        // Range(0, 3) yields 0, 1 or 2, so an UNLUCKY result brings the duck in one time in three;
        // a DuckCompanion must then exist.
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

    protected override void OnDeactivated()
    {
        CancelInvoke( "DoThrow" );
        CancelInvoke( "PlayIdleAnimation" );
        Invoke( "PlayIdleAnimation", 0.7f );
        SwitchState( State.WANDERING );
    }

    protected virtual void SwitchState( State newState )
    {
        switch ( newState )
        {
            case State.WANDERING:
                break;
            case State.SPOTTED_PLAYER:
                bodyControl.Turn( ( int )MathUtils.GetHorizontalDirection( player.transform.position, transform.position ) );
                DoThrow();
                break;
        }
        state = newState;
    }

    public virtual void DoThrow()
    {
        if ( IsActivated() )
        {
            // The integer Range(0, 2) returns 0 or 1, so up and down throws have even odds.
            var dir = UnityEngine.Random.Range( 0, 2 );
            if ( dir == 0 )
            {
                animationManager.PlayAnimationByName( "ThrowingUp" );
                animationManager.AddEventListenerTo( "ThrowingUp", gameObject );
            }
            else
            {
                animationManager.PlayAnimationByName( "ThrowingDown" );
                animationManager.AddEventListenerTo( "ThrowingDown", gameObject );
            }
        }
        else
        {
            // When not activated the throw loop ends here and only the idle animation is queued.
            // CancelInvoke first keeps just one of them pending.
            CancelInvoke( "PlayIdleAnimation" );
            Invoke( "PlayIdleAnimation", 0.7f );
        }
    }

    public virtual void OnAnimationDone( Animation2D animation2D )
    {
        // Animation names are compared exactly, so an animation with any other name throws
        // nothing.
        if ( animation2D.name == "ThrowingUp" )
        {
            ThrowAxe( specialItemThrowUpTransform );
        }
        if ( animation2D.name == "ThrowingDown" )
        {
            ThrowAxe( specialItemThrowDownTransform );
        }
    }

    protected virtual void ThrowAxe( Transform throwTransform )
    {
        if ( IsActivated() )
        {
            // Start is called directly right after instantiation, before SetDirectionX and
            // DoAction act on the item; the prefab must be a SpecialItem.
            SpecialItem item = ( SpecialItem )Instantiate( throwItemPrefab, throwTransform.position, Quaternion.identity );
            item.Start();
            item.SetDirectionX( ( int )bodyControl.GetDirection() );
            item.DoAction();
            item.SetOwnedByPlayer( false );
            item.transform.parent = null;
            animationManager.PlayAnimationByName( "InBetweenActionAnimation" );
            // Each throw schedules the next one, which forms the loop; it stops when DoThrow or
            // ThrowAxe runs while not activated.
            Invoke( "DoThrow", throwItemTimeout );
        }
    }

    public void OnTriggerEnter( Collider coll )
    {
        var bullet = coll.gameObject.GetComponent<PlayerBullet>();
        // Only a PlayerBullet in the inspector-chosen idleState wakes it. The resulting DoThrow
        // still throws only if the enemy is activated; otherwise it queues the idle animation.
        if ( bullet && state == idleState )
        {
            SwitchState( State.SPOTTED_PLAYER );
        }
    }

    protected void PlayIdleAnimation()
    {
        animationManager.PlayAnimationByName( "IdleInActive" );
    }
}
