using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's hearts: one heart icon for each point of health, laid out heartOffset apart. It
/// listens to the Player: a hit takes away as many hearts as its damage and losing the last one
/// kills the player; a picked up heart drop gives one back, up to GameSettings.MAX_HEALTH.
/// </summary>
public class HeartContainer : MonoBehaviour
{
	public GameObject heartPrefab;
	public float heartOffset = 1.0f;

	private List<SpriteRenderer> hearts = new List<SpriteRenderer>();
	private int health;
	private Player player;

	void Start () {
		player = SceneUtils.FindObject<Player>();
		player.AddEventListener(gameObject);
	}

	/// <summary>
	/// Adds hearts until there are maxHearts and fills them all. It may run before Start.
	/// </summary>
	public void ExpandHeartsTo (int maxHearts) {
		for(int i = hearts.Count; i < maxHearts; i++) {
			GameObject heart = Instantiate(heartPrefab);
			heart.transform.parent = transform;
			heart.transform.localPosition = new Vector3(i * heartOffset, 0.0f, 0.0f);
			hearts.Add(heart.GetComponent<SpriteRenderer>());
		}

		SetHealth(maxHearts);
	}

	public void OnPlayerHit (int damage) {
		SetHealth(health - damage);

		if(health <= 0) {
			player.OnDie();
		}
	}

	public void OnHeartPickedUp (HeartDrop heartDrop) {
		Destroy(heartDrop.gameObject);

		SetHealth(Mathf.Min(health + 1, GameSettings.MAX_HEALTH));
	}

	private void SetHealth (int newHealth) {
		health = newHealth;

		for(int i = 0; i < hearts.Count; i++) {
			hearts[i].enabled = i < health;
		}
	}
}
