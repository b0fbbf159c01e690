/*
 * Spawns a coin prefab slightly in front of this object, launches it with an impulse and registers
 * this object as its listener. When the coin reports that it is done, a random result is shown on
 * the scene's CoinDisplay.
 */
using UnityEngine;

public class CoinFlipComponent : MonoBehaviour {

	public FlippingCoin flippingCoin;
	public Vector3 flipForce;
	public float coinShowTime = 2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void DoFlip() {
		Vector3 position = this.transform.position;
		position = position + new Vector3 (0.0f, 0.0f, -0.5f);
		FlippingCoin coin = (FlippingCoin) Instantiate(flippingCoin, position, Quaternion.identity);
		coin.rigidbody.AddForce (flipForce, ForceMode.Impulse);
		coin.AddEventListener (gameObject);
	}

	private void OnFlippingDone() {
		// Range with integer bounds excludes the upper bound, so rand is 0 or 1 with even odds; 1
		// shows true.
		int rand = Random.Range (0, 2);
		if (rand == 1) {
			SceneUtils.FindObject<CoinDisplay> ().Show (true, coinShowTime);
		} else {
			SceneUtils.FindObject<CoinDisplay> ().Show (false, coinShowTime);
		}
	}
}
