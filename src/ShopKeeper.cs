/*
 * Runs a shop. Start subscribes to every child ShopItem and to the talk trigger. A purchase shows
 * the matching special-item tutorial and the bought text, and a failed purchase notifies
 * CashOutput and shows the not-enough-money text. The chosen box goes through textBoxManagerToUse,
 * which OnTextDone clears before giving control back to the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopKeeper : Villager {
	
	public TextBoxManager onItemBoughtBoxManager;
	public TextBoxManager onNotEnoughMoneyBoxManager;
	
	public float tutorialDisplayTime = 5f;

	private List<ShopItem> shopItems;
	public bool talkOnStart = true;
	
	private Player player;
	
	// Use this for initialization
	public override void Start () {
		animationManager = GetComponentInChildren<AnimationManager2D>();
		shopItems = new List<ShopItem>(GetComponentsInChildren<ShopItem>());
		shopItems.ForEach(shopItem => shopItem.AddEventListener(gameObject));
		
		talkTrigger = transform.Find("TalkTrigger").GetComponent<TriggerListener>();
		talkTrigger.AddEventListener(gameObject);
		
		player = SceneUtils.FindObject<Player>();
	}
	
	public void OnShopItemBought(ShopItem shopItem){

		ShowTutorial(shopItem.shopItemLoot);

		textBoxManagerToUse = onItemBoughtBoxManager;
		ShowTextBox();
	}
	
	private void ShowTutorial(Loot loot){
		SpecialItemTutorial specialItemTutorial = null;
		
		// The three checks are separate ifs, so the last matching type wins. Loot of no listed
		// type, or a type with no tutorial in the scene, leaves specialItemTutorial null and
		// nothing is shown.
		if(loot is KnifeDrop){
			specialItemTutorial = SceneUtils.FindObjects<SpecialItemTutorial>().Find(tutorial => tutorial.specialItemType == SpecialItemTutorial.SpecialItemType.KNIFE);
		}
		
		if(loot is DynamiteDrop){
			specialItemTutorial = SceneUtils.FindObjects<SpecialItemTutorial>().Find(tutorial => tutorial.specialItemType == SpecialItemTutorial.SpecialItemType.DYNAMITE);
		}
		
		if(loot is ShotGunDrop){
			specialItemTutorial = SceneUtils.FindObjects<SpecialItemTutorial>().Find(tutorial => tutorial.specialItemType == SpecialItemTutorial.SpecialItemType.SHOTGUN);
		}
		
		if(specialItemTutorial){
			specialItemTutorial.ShowForTime(tutorialDisplayTime);
		}
	}

	public void OnNotEnoughMoneyForItem(ShopItem shopItem){
		
		SceneUtils.FindObject<CashOutput>().OnNotEnoughMoney();
		
		textBoxManagerToUse = onNotEnoughMoneyBoxManager;
		ShowTextBox();
	}
	
	public override void OnTextDone(){
		base.OnTextDone();
		
		// Clearing the override after the base handling means the next talk does not reuse the
		// bought or not-enough-money box.
		textBoxManagerToUse = null;
		
		player.GetComponent<PlayerInputComponent>().enabled = true;
		player.GetComponent<CharacterControl>().OnTalkingDone();
	}
	
	/// <summary>
	/// Does not call the base switch. Only TALKING has an action, showing whichever box is current,
	/// and every other state is just stored.
	/// </summary>
	protected override void SwitchState (Villager.State newState)
	{
		switch(newState){
		case Villager.State.TALKING:
			ShowTextBox();
			break;
		}
		
		state = newState;
	}
}
