using UnityEngine;

public class VinylShopItem : ShopItem {

	public VinylPlayer vinylPlayer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Also hands the bought song to the vinyl player; shopItemLoot must be a Vinyl or the cast
	/// throws.
	/// </summary>
	public override void OnBuy () {
		base.OnBuy();
		if (this.vinylPlayer) {
			Vinyl vinyl = (Vinyl) this.shopItemLoot;
			VinylSong vinylSong = Instantiate(vinyl.song, this.transform.position, Quaternion.identity) as VinylSong;
			// Copies the prefab name so the clone does not carry the "(Clone)" suffix.
			vinylSong.name = vinyl.song.name;
			this.vinylPlayer.AddNewVinylFromShop(vinylSong);
		}
	}

}
