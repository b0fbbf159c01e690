/*
 * Pushes each child rigidbody of a dead enemy's ragdoll with an impulse that depends on its
 * facing. The ragdoll is destroyed shortly after a part touches ground, or after maxDestroyTimeout
 * at the latest. Any other object a part collides with is excluded from further collisions with
 * the parts.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 *  Stub class om de ragdoll van een enemy na zijn dood met uitwerking te kunnen kaatsen.
 */ 
public class EnemyRagDoll : MonoBehaviour
{
    public Vector3 force;
    private List<CollisionListener> collisionListeners;
    private List<Collider> colliders;
    private bool isDestroying;
    public float maxDestroyTimeout = 4f;
    public float destroyTimeout = 1f;

	private void Start ()
    {
	}
	
	private void Update ()
    {
	}

    public void DoForcePush()
    {
        collisionListeners = new List<CollisionListener>( GetComponentsInChildren<CollisionListener>() );
        colliders = new List<Collider>( GetComponentsInChildren<Collider>() );
        foreach ( var ragDollListener in collisionListeners )
        {
            ragDollListener.AddEventListener( gameObject );
            // The horizontal force is multiplied by -transform.right.x, so it points against the
            // facing: force.x 3 with right.x 1 gives -3. The vertical force.y is used unchanged.
            ragDollListener.rigidbody.AddForce( new Vector2( force.x * -transform.right.x, force.y ), ForceMode.Impulse );
        }
        Invoke( "DoDestroy", maxDestroyTimeout );
    }

    public void OnListenerCollision(Collision coll)
    {
        if ( coll.gameObject.GetComponent<Ground>() )
        {
            // Only the first ground contact schedules a destroy. A destroyTimeout of zero or less
            // leaves only the maxDestroyTimeout fallback.
            if ( !isDestroying)
            {
                isDestroying = true;
                if ( destroyTimeout > 0f )
                {
                    Invoke( "DoDestroy", destroyTimeout );
                }
            }
        }
        else
        {
            // collisionListeners is filled in DoForcePush, so collisions are handled only after
            // the push has run.
            foreach ( var ragDollListener in collisionListeners )
            {
                if ( ragDollListener != null && coll != null )
                {
                    PhysicsUtils.IgnoreCollisionBetween( ragDollListener.gameObject, coll.gameObject );
                }
            }
        }
    }

    private void DoDestroy()
    {
        // Clears whichever of the two scheduled DoDestroy calls is still pending.
        CancelInvoke( "DoDestroy" );
        GameObject.Destroy( gameObject );
    }
}
