using UnityEngine;

/// <summary>
/// The shotgun pickup, also dropped when the player's shotgun is used up.
/// </summary>
public class ShotGunDrop : SpecialItemDrop {

	/// <summary>
	/// When the feet touch it, the item goes to the Player's component, as with DynamiteDrop.
	/// </summary>
	public override void OnTriggerEnter (Collider coll) {
		base.OnTriggerEnter(coll);

		SpecialItemComponent specialItemComponent = coll.gameObject.GetComponent<SpecialItemComponent>();

		if (coll.gameObject.GetComponent<PlayerFeetCollider>()) {
			SceneUtils.FindObject<Player>().GetComponent<SpecialItemComponent>().OnShotGunPickedUp(gameObject);
		}
		else if (specialItemComponent) {
			specialItemComponent.OnShotGunPickedUp(gameObject);
		}
	}
}
