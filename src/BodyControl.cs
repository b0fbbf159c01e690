/*
 * Drives a character's horizontal motion. Physics movement sets the rigidbody's horizontal
 * velocity directly, and the kinematic variants move the transform toward a target or along a
 * direction. Every move first calls Turn, which mirrors the BodyContainer child and tells the
 * SpriteInFront children which way the body faces. moveSpeed is shared state: the walking and
 * ducking callbacks swap it between run, walk and duck speeds, and ResetMoveSpeed restores the
 * value saved in Awake. Icy ground adds a slope velocity set from outside, and DoApplyForce
 * briefly blocks Move so a knockback is not overwritten.
 */
using System.Collections.Generic;
using UnityEngine;

public class BodyControl : DispatchBehaviour {

	public float moveSpeed = 5;
	public float walkSpeed = 4;
	public float accelerationMoveSpeed = 0.015f;

	protected BodyContainer bodyContainer;
	protected List<SpriteInFront> spritesInFront;
	protected Direction currentDirection = Direction.RIGHT;

	private float originalMoveSpeed;

	private DuckComponent duckComponent;
	private bool requestWalking;
	private float extraVelocityOnIcySlope;
	private bool canMove = true;
	private GroundType groundType = GroundType.REGULAR;
	private CharacterControl characterControl;

	public enum GroundType {
		REGULAR = 0,
		ICE = 1,
	}

	public virtual void Awake () {
		// Saved before any speed change so ResetMoveSpeed can return to the inspector value.
		originalMoveSpeed = moveSpeed;
		characterControl = GetComponent<CharacterControl>();
		duckComponent = GetComponent<DuckComponent> ();
		spritesInFront = new List<SpriteInFront> (GetComponentsInChildren<SpriteInFront>());
		// Requires a child named BodyContainer that carries a BodyContainer component.
		bodyContainer = transform.Find ("BodyContainer").GetComponent<BodyContainer>();
	}

	public void Update () {
	}

	public void Start () {
	}

	public void StopMoving() {
		rigidbody.velocity = new Vector3 (0.0f, rigidbody.velocity.y, 0.0f);
	}

	public void Move(float direction) {
		Turn (direction);

		// When ground is ahead, horizontal speed is zeroed and vertical speed kept. Turn has
		// already run, so the body still faces the obstacle.
		if(bodyContainer.AssertIfGroundIsInFrontOfBody(direction)) {
			rigidbody.velocity = new Vector3 (0.0f, rigidbody.velocity.y, 0.0f);
			return;
		}

		if (!rigidbody.isKinematic && canMove) {
			// Floor and Ceil turn any input past the 0.1 dead zone into a full step. For example,
			// 0.3 becomes 1 and -0.5 becomes -1, so an input of 0.3 with moveSpeed 5 gives 5 plus
			// any icy extra.
			if (direction <= -0.1f) {
				rigidbody.velocity = new Vector3 (GetExtraVelocityOnIcySlope(direction) + Mathf.FloorToInt (direction) * moveSpeed, rigidbody.velocity.y, 0.0f);
			}
			else if(direction >= 0.1f) {
				rigidbody.velocity = new Vector3 (GetExtraVelocityOnIcySlope(direction) + Mathf.CeilToInt (direction) * moveSpeed, rigidbody.velocity.y, 0.0f);
			}
			else {
				rigidbody.velocity = new Vector3 (GetExtraVelocityOnIcySlope(direction) + 0, rigidbody.velocity.y, 0.0f);
			}
		}
	}

	public void DoApplyForce(Vector2 force, ForceMode forceMode = ForceMode.Impulse) {
		if (rigidbody) {
			rigidbody.AddForce(force, forceMode);
			// Move assigns horizontal velocity outright, so it is blocked for 0.2 seconds to keep
			// it from replacing the velocity this force just gave.
			canMove = false;
			Invoke("ResetMoving", 0.2f);
		}
	}

	private void ResetMoving() {
		canMove = true;
	}

	public void MoveKinematic(Vector3 target) {
		Vector3 direction = MathUtils.CalculateDirection (target, transform.position);
		Turn (direction.x);

		// There is no deltaTime here, so the step is direction times moveSpeed on every call.
		transform.position = transform.position + direction * moveSpeed;
	}

	public void MoveKinematicWithAcceleration(Vector3 target) {
		Vector3 direction = MathUtils.CalculateDirection (target, transform.position);
		// The step scales with the remaining x distance, so motion slows on approach. At 10 units
		// away with 0.015 the factor is 0.15.
		float xDistance = Mathf.Abs (target.x - transform.position.x) * accelerationMoveSpeed;
		Turn (direction.x);

		transform.position = transform.position + direction * xDistance;
	}

	public void MoveKinematicInDirection(Vector3 direction) {
		Turn (direction.x);

		transform.position = transform.position + direction * moveSpeed;
	}

	public void OnDuck() {
		moveSpeed = duckComponent.duckMoveSpeed;
	}

	public void OnDuckingDone(bool wasWalking) {
		if (wasWalking) {
			ResetWalkSpeed ();
		} else {
			ResetMoveSpeed ();
		}
	}

	/// <summary>
	/// Positive input faces right with no rotation, and negative input rotates 180 degrees on Y to
	/// mirror the body. Zero keeps the current rotation but reports NONE, which every idle Move
	/// call produces.
	/// </summary>
	public virtual void Turn(float direction) {
		if (direction > 0) {
			bodyContainer.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, 0.0f));
			currentDirection = Direction.RIGHT;
			spritesInFront.ForEach((SpriteInFront spriteInFront) => { spriteInFront.OnTurn((int)currentDirection); });
		}
		else if (direction < 0) {
			bodyContainer.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 180.0f, 0.0f));
			currentDirection = Direction.LEFT;
			spritesInFront.ForEach((SpriteInFront spriteInFront) => { spriteInFront.OnTurn((int)currentDirection); });
		}
		else {
			currentDirection = Direction.NONE;
		}
	}

	public void OnWalking() {
		moveSpeed = walkSpeed;
		requestWalking = true;
	}

	public void OnWalkingDone() {
		// While still ducking, the duck speed is kept; OnDuckingDone restores the speed later.
		if (!duckComponent.IsDucking ()) {
			ResetMoveSpeed ();
		}
		requestWalking = false;
	}

	public List<SpriteInFront> GetSpritesInFront() {
		return spritesInFront;
	}

	public void ResetWalkSpeed() {
		moveSpeed = walkSpeed;
	}

	public void SetMoveSpeed(float newSpeed) {
		moveSpeed = newSpeed;
	}

	public void ResetMoveSpeed() {
		moveSpeed = originalMoveSpeed;
	}

	public bool IsWalkingRequested() {
		return requestWalking;
	}

	public Direction GetDirection() {
		return currentDirection;
	}

	public void SetGroundType(GroundType groundType) {
		this.groundType = groundType;
	}

	private float GetExtraVelocityOnIcySlope(float direction) {
		if (groundType == GroundType.ICE) {
			// A null characterControl counts as grounded here. In the air the slope velocity is
			// kept only when input is zero or points the same way. With extra 2 and input -1, the
			// result is 0 in the air, but 2 on the ground, which gives -3 at moveSpeed 5.
			if (characterControl && !characterControl.IsOnGround ()) {
				if ((extraVelocityOnIcySlope > 0.0f && direction >= 0.0f) || (extraVelocityOnIcySlope < 0.0f && direction <= 0.0f)) {
					return extraVelocityOnIcySlope;
				}
				else {
					return 0.0f;
				}
			} else {
				return extraVelocityOnIcySlope;
			}
		}
		return 0.0f;
	}

	public void SetExtraVelocityOnIcySlope(float extaVelocity) {
		extraVelocityOnIcySlope = extaVelocity;
	}

	public void EnableMoving() {
		canMove = true;
	}

	public void DisableMoving() {
		canMove = false;
	}
}
