/*
 * While attached, the hat is invisible, has no collision and ignores gravity. OnDied detaches it
 * and turns physics, collider and sprite on so it falls on its own.
 */
using UnityEngine;

public class Hat : MonoBehaviour {

	private SpriteRenderer spriteRenderer;
	// Use this for initialization
	void Awake () {

		spriteRenderer = GetComponent<SpriteRenderer> ();

		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;

		collider.enabled = false;

		spriteRenderer.enabled = false;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnDied(){
		transform.parent = null;

		collider.enabled = true;

		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;

		spriteRenderer.enabled = true;
	}




}
