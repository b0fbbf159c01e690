/*
 * While the player is rolling, collisions between this object's collider and both the player's
 * main and feet colliders are switched off. They are restored when rolling stops.
 */
using UnityEngine;

public class BulletRollCollisionIgnore : RollCollisionIgnoreComponent
{
    public override void OnRolling()
    {
        PhysicsUtils.IgnoreCollisionBetween(this.collider, player.collider);
        PhysicsUtils.IgnoreCollisionBetween(this.collider, player.GetFeetCollider());
    }

    public override void OnStopRolling()
    {
        PhysicsUtils.RestoreCollisionBetween(this.collider, player.collider);
        PhysicsUtils.RestoreCollisionBetween(this.collider, player.GetFeetCollider());
    }
}
