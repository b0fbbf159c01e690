/*
 * Lets the player buy the shop item in reach. A purchase needs cash of at least the item price,
 * and a 0.5 second busy lock set through Invoke blocks repeat buys.
 */
using UnityEngine;

public class PlayerShopComponent : MonoBehaviour {

	private ShopItem shopItem;
	private Player player;
	
	private bool isBusy;

	private PlayerInputComponent playerInputComponent;

	//Functions
	private void Start () {
		playerInputComponent = GetComponent<PlayerInputComponent>();
		player = GetComponent<Player>();
	}
	
	private void Update () {

	}

	public void BuyShopItem () {
		if(shopItem && !isBusy) {

			// Cash equal to the price is enough. Short cash calls OnCannotBuy and sets no lock.
			if(player.GetCash() >= shopItem.price) {
				isBusy = true;

				shopItem.OnBuy();

				Invoke("ResetBusy", 0.5f);
			}
			else {
				shopItem.OnCannotBuy();
			}
		}
	}

	private void ResetBusy () {
		isBusy = false;
	}

	public void CannotShop () {
		shopItem = null;
		playerInputComponent.SetNormalActionState();
	}
	
	public void CanShop (ShopItem shopItem) {
		this.shopItem = shopItem;
		playerInputComponent.SetAtShop();
	}
}
