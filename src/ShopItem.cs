/*
 * A buyable item that shows its price in Awake and tells the player's PlayerShopComponent when the
 * player enters or leaves its trigger. OnBuy marks the item sold out, disables its collider,
 * freezes the player in a talking state, spawns the loot, dispatches OnShopItemBought, deducts the
 * price and drops the loot. OnCannotBuy only freezes the player and dispatches
 * OnNotEnoughMoneyForItem.
 */
using UnityEngine;

public class ShopItem : DispatchBehaviour {

	public Loot shopItemLoot;
	public int price;

	protected TextMesh priceMesh;
	private Player player;

	public bool isStillAvailable = true;

	void Awake () {
		this.priceMesh = this.transform.Find("Display/Price").GetComponent<TextMesh>();
		// A price of 5 reads "$ 5".
		this.priceMesh.text = "$ " + this.price;
		this.player = SceneUtils.FindObject<Player>();
	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter (Collider coll) {
		PlayerShopComponent playerShopComponent = coll.gameObject.GetComponent<PlayerShopComponent>();
		if (playerShopComponent) {
			playerShopComponent.CanShop(this);
		}
	}

	void OnTriggerExit (Collider coll) {
		PlayerShopComponent playerShopComponent = coll.gameObject.GetComponent<PlayerShopComponent>();
		if (playerShopComponent) {
			playerShopComponent.CannotShop();
		}
	}

	public void DisableItem () {
		SceneUtils.FindObject<PlayerShopComponent>().CannotShop();
		this.collider.enabled = false;
	}

	public virtual void OnBuy () {
		this.SetStillAvailable(false);
		this.DisableItem();

		if (this.GetComponent<ShopItemSaveComponent>()) {
			this.GetComponent<ShopItemSaveComponent>().OnShopItemBought();
		}
		this.player.GetComponent<PlayerInputComponent>().enabled = false;
		this.player.GetComponent<CharacterControl>().OnTalking();
		Loot loot = Instantiate(this.shopItemLoot, this.transform.position, Quaternion.identity) as Loot;
		// Listeners receive this message before the cash is deducted.
		DispatchMessage ("OnShopItemBought", this);
		this.player.DecrementCash(this.price);
		loot.OnDrop();
	}

	public void OnCannotBuy () {
		this.player.GetComponent<PlayerInputComponent>().enabled = false;
		this.player.GetComponent<CharacterControl>().OnTalking();
		DispatchMessage ("OnNotEnoughMoneyForItem", this);
	}

	public bool IsStillAvailable () {
		return this.isStillAvailable;
	}

	/// <summary>
	/// Also toggles the collider. Setting it back to true re-enables the collider but leaves the
	/// sold out label in place.
	/// </summary>
	public void SetStillAvailable (bool isStillAvailable) {
		this.isStillAvailable = isStillAvailable;
		this.collider.enabled = isStillAvailable;
		if (!this.isStillAvailable) {
			this.priceMesh.text = "sold out!";
			this.priceMesh.color = Color.red;
		}
	}
}
