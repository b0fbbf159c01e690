/*
 * While the player rolls, this object's collider ignores the player's body and feet colliders, and
 * both are restored when rolling stops. Awake subscribes to the player's CharacterControl and
 * applies the ignore at once if a roll is already under way.
 */
using UnityEngine;

public class RollCollisionIgnoreComponent : MonoBehaviour
{
    protected Player player;
    
    void Awake()
	{
        player = SceneUtils.FindObject<Player>();
        if (player.GetCharacterControl())
        {
            player.GetCharacterControl().AddEventListener(gameObject);
            if (player.GetCharacterControl().IsRolling())
            {
                OnRolling();
            }
        }
	}

	// Update is called once per frame
	void Update() {
	}

    public virtual void OnRolling()
    {
        PhysicsUtils.IgnoreCollisionBetween(collider, player.GetComponent<Collider>());
		PhysicsUtils.IgnoreCollisionBetween(collider, player.GetFeetCollider());
	}

    public virtual void OnStopRolling()
    {
        PhysicsUtils.RestoreCollisionBetween(collider, player.GetComponent<Collider>());
        PhysicsUtils.RestoreCollisionBetween(collider, player.GetFeetCollider());
	}
}
