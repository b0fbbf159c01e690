/*
 * Rotates the shield's collider child to a z angle with a tween named "Flipping", then dispatches
 * OnFlipped with itself when the turn completes. Any Bullet entering its trigger is destroyed and
 * plays the hit particles. A flip to a nonzero angle also tells every table bottle that the table
 * is shown.
 */
using UnityEngine;

public class EnemyShield : DispatchBehaviour
{
    private TriggerAndCollisionListener shieldCollider;
    public TableBottle[] tableBottles;
    private ParticleSystem onHitParticleSystem;

    public float tableTurnTime = 1f;
    private bool isFirstTimeTurningTable = true;

    private void Awake()
    {
        onHitParticleSystem = GetComponentInChildren<ParticleSystem>();
        shieldCollider = GetComponentInChildren<TriggerAndCollisionListener>();
        shieldCollider.AddEventListener( gameObject );
    }

    private void Update()
    {
    }

    public void Flip( int degrees )
    {
        // Only flips away from 0 release the bottles; flipping back to 0 leaves them alone.
        if ( degrees != 0 )
        {
            for ( var i = 0; i < tableBottles.Length; i++ )
            {
                tableBottles[i].OnTableShown();
            }
        }
        onHitParticleSystem.Stop(true);
        DoFlip( degrees, tableTurnTime );
    }

    public void FlipFast( int degrees )
    {
        // Takes half of tableTurnTime (1 s gives 0.5 s). It skips the bottle release and the
        // particle stop that Flip does.
        DoFlip( degrees, tableTurnTime / 2f );
    }
    
    private void DoFlip( int degrees, float flipTime )
    {
        // Stopping the running "Flipping" tween first lets a new flip take over one that is still
        // in progress.
        iTween.StopByName( shieldCollider.gameObject, "Flipping" );
        iTween.RotateTo( shieldCollider.gameObject
            , new ITweenBuilder()
                .SetLocal( true )
                .SetName( "Flipping" )
                .SetRotation( new Vector3( 0, 0, degrees ) )
                .SetOnCompleteTarget( gameObject )
                .SetOnComplete( "OnFlipped" )
                .SetTime( flipTime )
                .Build()
        );
    }

    public void OnFlipped()
    {
        DispatchMessage("OnFlipped", this);
    }

    /// <summary>
    /// Reaches here through the listener registered on the shield collider in Awake.
    /// </summary>
    public void OnListenerTrigger( Collider coll )
    {
        var bullet = coll.gameObject.GetComponent<Bullet>();
        if ( bullet )
        {
            onHitParticleSystem.Play();
            GameObject.Destroy( bullet.gameObject );
        }
    }
}
