/*
 * Variant of the up/down thrower that always uses the upward throw. It launches an arc item aimed
 * at the player, but only while activated and on screen; otherwise it plays the idle animation and
 * stops the throw loop. The screen check uses the camera of the scene's CameraShaker.
 */
using UnityEngine;

public class ThrowEnemyArc : ThrowEnemyUpDown
{
    private Camera screenCamera;

    public override void Awake()
    {
        base.Awake();
        screenCamera = SceneUtils.FindObject<CameraShaker>().camera;
    }

    public override void DoThrow()
    {
        animationManager.PlayAnimationByName( "ThrowingUp" );
        animationManager.AddEventListenerTo( "ThrowingUp", gameObject );
    }

    public override void OnAnimationDone( Animation2D animation2D )
    {
        if ( animation2D.name == "ThrowingUp" )
        {
            ThrowAxe( specialItemThrowUpTransform );
        }
    }

    protected override void ThrowAxe( Transform throwTransform )
    {
        if ( IsActivated() &&
            TransformUtils.IsInScreen( screenCamera, transform ) )
        {
            GetComponent<AITurnComponent>().TurnToPlayer();
            // The instance is cast to ThrowItemInArc, so throwItemPrefab must be of that type or
            // the cast fails.
            ThrowItemInArc item = ( ThrowItemInArc )Instantiate( throwItemPrefab, throwTransform.position, Quaternion.identity );
            item.Start();
            item.GetComponent<ThrowInArcComponent>().DoThrow( player.transform );
            item.SetDirectionX( ( int )bodyControl.GetDirection() );
            item.SetOwnedByPlayer( false );
            item.transform.parent = null;
            animationManager.PlayAnimationByName( "InBetweenActionAnimation" );
            // Schedules the next throw. The else branch schedules none, so throwing stops until
            // DoThrow is called again, for example through DoAttack.
            Invoke( "DoThrow", throwItemTimeout );
        }
        else
        {
            animationManager.PlayAnimationByName( "IdleInActive" );
        }
    }

    public void OnTriggerEnter( Collider coll )
    {
        var bullet = coll.gameObject.GetComponent<PlayerBullet>();
        if ( bullet && state == idleState )
        {
            SwitchState( State.SPOTTED_PLAYER );
        }
    }

    public override void DoAttack()
    {
        DoThrow();
    }
}
