using UnityEngine;

/// <summary>
/// The coin CoinFlipComponent throws up; when it lands on the ground it tells its listeners
/// OnFlippingDone and is gone.
/// </summary>
public class FlippingCoin : DispatchBehaviour {

	public void OnCollisionEnter (Collision coll) {
		if (coll.gameObject.GetComponent<Ground>() || coll.gameObject.GetComponent<JumpThroughGround>() || coll.gameObject.GetComponent<OnlyStandGround>()) {
			DispatchMessage("OnFlippingDone");
			Destroy(gameObject);
		}
	}
}
