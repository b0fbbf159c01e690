/*
 * Holds an integer luck value, registers itself with every child TriggerListener at Start, and
 * broadcasts luck changes and results to its own listeners. Subclasses decide in OnListenerTrigger
 * which luck objects get this luck, and those objects call back OnLuckApplied or OnUnLuckApplied.
 */
using UnityEngine;

public class LuckComponent : DispatchBehaviour {

	public int luck = 10;

	private TriggerListener[] triggerListeners;

	// Use this for initialization
	void Start () {
		SetLuck (luck);

		triggerListeners = GetComponentsInChildren<TriggerListener> ();

		foreach (TriggerListener triggerListener in triggerListeners) {
			triggerListener.AddEventListener(gameObject);
		}
	}
	
	public virtual void OnListenerTrigger (Collider coll) {
	}

	public void DecrementLuck() {
		// Luck never drops below 0 here, and the message carries the lowered value; for example, 1
		// becomes 0.
		if (luck > 0) {
			SetLuck (luck - 1);
			DispatchMessage ("OnLuckDecremented", luck);
		}
	}

	public void ListenToLuckyPickup(LuckyPickup luckyPickup) {
		luckyPickup.AddEventListener (gameObject);
	}

	public void OnLuckPickedUp(LuckyPickup luckyPickup) {
		luckyPickup.RemoveEventListener (gameObject);
		// The pickup is consumed even when luck is not raised.
		Destroy (luckyPickup.gameObject);

		if (CanPickupLuck ()) {
			SetLuck (luck + 1);
			DispatchMessage ("OnLuckIncremented", luck);
		}
	}

	public int GetLuck() {
		return luck;
	}

	public void SetLuck (int newLuck) {
		// Listeners receive the new value before the field is assigned.
		DispatchMessage ("OnUpdateLuck", newLuck);
		luck = newLuck;
	}

	// Called by luck objects
	public void OnLuckApplied(LuckObject luckObject) {
		luckObject.RemoveEventListener (gameObject);

		// This is an exact type check, so only objects whose runtime type is Bullet itself skip
		// the message.
		if (luckObject.GetType() != typeof(Bullet))
			DispatchMessage ("OnLuckApplied", luckObject);
	}

	// Called by luck objects
	public virtual void OnUnLuckApplied(LuckObject luckObject) {
		DispatchMessage ("OnUnLuckApplied", luckObject);
	}

	public bool CanPickupLuck() {
		// Pickups raise luck only up to 8. With the default of 10, a pickup gives nothing until
		// luck falls to 7.
		return luck < 8;
	}
}
