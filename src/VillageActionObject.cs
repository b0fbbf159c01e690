/*
 * Base for objects the player can act on. Entering the trigger with a
 * PlayerVilageObjectActionComponent calls OnCanDoAction, and leaving it calls OnCannotDoAction. By
 * default these register or clear this object on that component through CanDoAction and
 * CannotDoAction. Subclasses override the hooks to show prompts or set an input mode, and use
 * isBusy to stop an action from repeating.
 */
using UnityEngine;

public class VillageActionObject : DispatchBehaviour {

	protected bool isBusy = false;

	public virtual void DoAction(){}
	public virtual void DoReloadAction(){}
	public virtual void DoSpecialItemAction(){}

	public void OnTriggerEnter(Collider coll) {
		PlayerVilageObjectActionComponent playerVillageObjectActionComponent = coll.gameObject.GetComponent<PlayerVilageObjectActionComponent>();
		if(playerVillageObjectActionComponent) {
			OnCanDoAction(playerVillageObjectActionComponent);
		}
	}
	
	public void OnTriggerExit(Collider coll) {
		PlayerVilageObjectActionComponent playerVillageObjectActionComponent = coll.gameObject.GetComponent<PlayerVilageObjectActionComponent>();
		if(playerVillageObjectActionComponent) {
			OnCannotDoAction(playerVillageObjectActionComponent);
		}
	}	

	protected virtual void OnCannotDoAction (PlayerVilageObjectActionComponent playerVillageObjectActionComponent) {
		playerVillageObjectActionComponent.CannotDoAction();
	}
	
	/// <summary>
	/// Overrides that skip this call SetVillageActionObject and set an input mode themselves, as
	/// Grave, Jail, Piano and WantedPoster do.
	/// </summary>
	protected virtual void OnCanDoAction (PlayerVilageObjectActionComponent playerVillageObjectActionComponent) {
		playerVillageObjectActionComponent.CanDoAction(this);
	}	
}
