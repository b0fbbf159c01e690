/*
 * Shield item that falls until it hits ground. It then plays its show animation, becomes kinematic
 * and starts listening for bullets through a child trigger listener. Each bullet reaching that
 * listener is destroyed, makes the shield blink and costs one health; at zero or below, the shield
 * is destroyed.
 */
using UnityEngine;

public class Shield : SpecialItem {

	//Settings
	public int health = 5;

	//Components
	private TriggerListener bulletTriggerListener;
	
	private Animation2D showAnimation;


	//Base functions
	private void Awake () {
		bulletTriggerListener = GetComponentInChildren<TriggerListener>();
		
		showAnimation = GetComponentInChildren<Animation2D>();
	}
	
	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
	}
	
	//Functions
	public override void DoAction (GameObject sourceGameObject = null) {
		// Awake is called again here so the child references are looked up before the collider is
		// switched on for the fall.
		Awake();

		collider.enabled = true;

	}
	
	public void OnListenerTrigger (Collider coll) {

		Bullet bullet = coll.gameObject.GetComponent<Bullet>();

		if(bullet){
			health --;

			//Destroy the bullet
			GameObject.Destroy(bullet.gameObject);

			GetComponentInChildren<Blink2D>().Blink();
			
			if(health <= 0)
			{
				DoDestroy();
			}

		}
	}
	
	public void OnCollisionEnter (Collision coll) {
		
		Ground ground = coll.gameObject.GetComponent<Ground>();
		JumpThroughGround jumpGround = coll.gameObject.GetComponent<JumpThroughGround>();
		OnlyStandGround onlyStandGround = coll.gameObject.GetComponent<OnlyStandGround>();
		
		if(ground || jumpGround || onlyStandGround) {
			showAnimation.Play(false, false, false);
			
			bulletTriggerListener.AddEventListener(gameObject);

			// Once the shield is grounded, its main collider is turned off and bullet hits are
			// left to the child trigger.
			collider.enabled = false;

			rigidbody.isKinematic = true;
			rigidbody.useGravity = false;
		}
	}

	private void DoDestroy () {
		GameObject.Destroy(gameObject);
	}
}
