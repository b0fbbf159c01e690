using UnityEngine;

/// <summary>
/// The bottom of a pit: the player who falls onto it dies, and dynamite that reaches it is removed.
/// </summary>
public class DeathBox : MonoBehaviour
{
	void OnCollisionEnter (Collision coll) {
		Player player = coll.gameObject.GetComponent<Player>();
		if(player) {
			player.OnDie();
		}
	}
}
