/*
 * Plays a hidden 2D animation when the player enters the trigger, with a chance set by
 * activateChance; entries while the animation is playing do nothing.
 */
using UnityEngine;

public class ObjectThatActivatesRandomlyOnCollisionPlayer : MonoBehaviour {

	public int activateChance = 25;
	private Animation2D animation2D;

	void Start () {
		animation2D = GetComponent<Animation2D>();
		animation2D.Hide();
		animation2D.Stop();
	}
	
	void Update () {
	}
	
	public void OnTriggerEnter(Collider coll) {
		Player player = coll.gameObject.GetComponent<Player>();
		if(player) {
			// The int overload excludes 100, so values run from 0 to 99; with activateChance 25,
			// the values 0 to 25 pass, which is 26 in 100.
			int randomChance = Random.Range(0, 100);
			if(activateChance >= randomChance) {
				OnActivate();
			}
		}
	}

	protected void OnActivate() {
		if(!animation2D.IsPlaying()) {
			animation2D.Show();
			animation2D.Play(true, false, false);

			if(animation) {// This is just placed here for certain existing designs.
				animation.Play();
			}
		}
	}
}
