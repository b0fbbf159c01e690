/*
 * Remembers whether a shop item was bought. Load marks the item unavailable when the text equals
 * "True", and OnShopItemBought sets the flag and saves at once.
 */
using UnityEngine;

public class ShopItemSaveComponent : SaveComponent {

	private bool hasBeenCollected = false;
	
	public override void Load (bool loadTmpData) {
		string data = LoadFullData();
		if(data != null && data.Length > 0) {
			hasBeenCollected = data.Equals(true + string.Empty) ? true : false;
		}
		
		// This runs even when there is no data, leaving the item available by default.
		GetComponent<ShopItem>().SetStillAvailable(!hasBeenCollected);
	}
	
	public void OnShopItemBought() {
		hasBeenCollected = true;
		Save(false);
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
