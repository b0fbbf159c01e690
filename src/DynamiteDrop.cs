/*
 * Dynamite pickup: after the base trigger handling, a player's feet collider hands the dynamite to
 * the scene Player's SpecialItemComponent. Failing that, an entering object with its own
 * SpecialItemComponent gets it. The feet check wins when both are present.
 */
using UnityEngine;

public class DynamiteDrop : SpecialItemDrop
{
    private SpriteRenderer heartOverlay;

    void Awake()
    {

    }

    public override void OnTriggerEnter(Collider coll)
    {
        base.OnTriggerEnter(coll);

        SpecialItemComponent specialItemComponent = coll.gameObject.GetComponent<SpecialItemComponent>();
        PlayerFeetCollider playerFeetCollider = coll.gameObject.GetComponent<PlayerFeetCollider>();

        if (playerFeetCollider)
        {
            SceneUtils.FindObject<Player>().GetComponent<SpecialItemComponent>().OnDynamitePickedUp(gameObject);
        }
        else if (specialItemComponent)
        {
            specialItemComponent.OnDynamitePickedUp(gameObject);
        }
    }
}
