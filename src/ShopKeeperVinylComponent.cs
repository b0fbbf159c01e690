/*
 * Saves which vinyl shop items are still for sale as True/False strings in shopItems order, joined
 * by SaveUtils.DATA_SPLITTER. A purchase disables the item, records the vinyl's number in the
 * collection and saves at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopKeeperVinylComponent : SaveComponent {
	public List<ShopItem> shopItems;

	public override void Start ()
	{
		shopItems.ForEach(shopItem => shopItem.AddEventListener(gameObject));
		
		base.Start();
	}
	
	public void OnShopItemBought(ShopItem shopItem){
		// The cast requires every listed item's loot to be a Vinyl; other loot throws
		// InvalidCastException.
		Vinyl vinyl = (Vinyl)shopItem.shopItemLoot;
		
		shopItem.DisableItem();
		
		SaveUtils.AddVinylToCollection(vinyl.numberOfTheVinyl);
		
		Save(false);
		
	}
	
	public override void Load (bool loadTmpData)
	{
		string[] splittedBools = LoadDataSplitted();
		
		if(splittedBools != null){
			if(splittedBools.Length > 0){
				for(int i = 0; i < shopItems.Count; i++){
					if(i < splittedBools.Length){
						// Any text other than exactly "False" counts as available. Saved entries
						// beyond shopItems.Count are ignored, and items without an entry keep
						// their current state.
						bool isStillAvailable = splittedBools[i] == "False" ? false : true;
						shopItems[i].SetStillAvailable(isStillAvailable);
					}
				}
			}
		}
	}
	
	public override void Save (bool saveTmpData)
	{
		string savableState = string.Empty;
		
		for(int i = 0; i < shopItems.Count; i++){
			if(i > 0){
				savableState += SaveUtils.DATA_SPLITTER;
			}
			savableState += shopItems[i].IsStillAvailable().ToString();
		}
		
		SaveData(savableState);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
