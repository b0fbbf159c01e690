/*
 * Plays this object's animation on an action and ignores further actions until OnAnimationDone
 * clears isBusy.
 */
using UnityEngine;

public class WaterWell : VillageActionObject {

	public override void DoAction () {
		if (!isBusy) {
			isBusy=true;
			animation.Play();
		}
	}
	
	public void OnAnimationDone () {
		isBusy=false;
	}
}
