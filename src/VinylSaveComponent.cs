/*
 * Remembers whether a vinyl was picked up. OnVinylPickedUp sets the flag, saves it and adds the
 * vinyl's number to the shared collection, while Load only restores the flag.
 */
using UnityEngine;

public class VinylSaveComponent : SaveComponent {

	private bool hasBeenCollected = false;
	public bool isHidden = false;

	public override void Load (bool loadTmpData) {
		string data = LoadFullData();
		if(data != null && data.Length > 0) {
			hasBeenCollected = data.Equals(true + string.Empty) ? true : false;
		}
	}
	
	public void OnVinylPickedUp(string numberOfTheVinyl) {
		hasBeenCollected = true;
		Save(false);
		SaveUtils.AddVinylToCollection(numberOfTheVinyl);
	}
	
	public override void Save (bool saveTmpData) {
		SaveData(hasBeenCollected + string.Empty);
	}
	
	/*
		Even though this is not a use for this class it is still Saving right? we use it to 'check'
	*/
	public bool HasBeenCollected() {
		return hasBeenCollected;
	}
}
