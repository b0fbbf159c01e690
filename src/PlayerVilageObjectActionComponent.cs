using UnityEngine;

/// <summary>
/// Holds the village object in range and passes the town's Shoot, Reload and SpecialItem presses on to
/// it.
/// </summary>
public class PlayerVilageObjectActionComponent : PlayerActionComponent {

	private VillageActionObject villageActionObject;

	public void CanDoAction (VillageActionObject villageActionObject) {
		SetVillageActionObject(villageActionObject);
		playerInputComponent.SetAtVillageObject();
	}

	public void CannotDoAction () {
		villageActionObject = null;
		playerInputComponent.SetNormalActionState();
	}

	/// <summary>
	/// Leaves the input state to the caller.
	/// </summary>
	public void SetVillageActionObject (VillageActionObject villageActionObject) {
		this.villageActionObject = villageActionObject;
	}

	public void DoAction () {
		villageActionObject.DoAction();
	}

	public void DoReloadAction () {
		villageActionObject.DoReloadAction();
	}

	public void DoSpecialItemAction () {
		villageActionObject.DoSpecialItemAction();
	}

	public PlayerInputComponent GetPlayerInputComponent () {
		return playerInputComponent;
	}
}
