using UnityEngine;

/// <summary>
/// Jumps a body off the ground with one impulse of jumpPower and follows it with a ray down from its
/// feet: ONGROUND -&gt; JUMPING -&gt; INAIR -&gt; FALLING -&gt; ONGROUND. Listeners hear OnJump, OnFalling
/// and OnOnGround.
/// </summary>
public class JumpComponent : DispatchBehaviour {

	public float jumpPower = 10;
	public float onGroundRayCastLength = 0.2f;

	protected JumpState jumpState = JumpState.ONGROUND;

	private bool isJumpReleased = true;
	private SoundObject jumpSound;
	private Transform feet;

	public enum JumpState {
		ONGROUND = 0,
		JUMPING,
		INAIR,
		FALLING
	}

	private void Awake () {
		jumpSound = transform.Find("Sounds/OnJumpSound").GetComponent<SoundObject>();
		feet = transform.Find("BodyContainer/Feet");
	}

	/// <summary>
	/// Called every frame the button is held: a held button jumps once, and only from the ground.
	/// </summary>
	public virtual void OnJump () {
		if (jumpState == JumpState.ONGROUND && isJumpReleased) {
			isJumpReleased = false;
			rigidbody.AddForce(new Vector3(0, jumpPower, 0), ForceMode.Impulse);
			jumpState = JumpState.JUMPING;

			// JUMPING lasts 0.2 s so the feet ray, still touching the ground right after takeoff,
			// cannot land the body at once.
			Invoke("OnJumped", 0.2f);

			jumpSound.Play(true);

			DispatchMessage("OnJump");
		}
	}

	protected virtual void OnJumped () {
		jumpState = JumpState.INAIR;
	}

	/// <summary>
	/// Lets the next press jump again.
	/// </summary>
	public virtual void OnJumpReleased () {
		isJumpReleased = true;
	}

	private void FixedUpdate () {
		RaycastHit hit;
		Physics.Raycast(feet.position, -transform.up, out hit, onGroundRayCastLength);

		if (hit.collider) {
			if (jumpState == JumpState.INAIR || jumpState == JumpState.FALLING) {
				OnObjectHitByRaycast(hit.collider);
			}
		}
		else if (jumpState == JumpState.ONGROUND) {
			// Walking off a ledge puts the body in the air without a jump.
			jumpState = JumpState.INAIR;
		}

		if (jumpState == JumpState.INAIR && rigidbody.velocity.y < 0) {
			jumpState = JumpState.FALLING;
			DispatchMessage("OnFalling");
		}
	}

	/// <summary>
	/// Lands on any kind of ground the feet reach.
	/// </summary>
	protected virtual void OnObjectHitByRaycast (Collider coll) {
		if (coll.gameObject.GetComponent<Ground>() || coll.gameObject.GetComponent<JumpThroughGround>() || coll.gameObject.GetComponent<OnlyStandGround>()) {
			jumpState = JumpState.ONGROUND;
			DispatchMessage("OnOnGround");
		}
	}

	public JumpState GetJumpState () {
		return jumpState;
	}
}
