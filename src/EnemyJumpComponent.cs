/*
 * Runs an enemy's jump as a small state machine. The impulse moves ONGROUND to JUMPING, which
 * becomes INAIR after 0.2 s. INAIR turns to FALLING once vertical velocity turns negative. FALLING
 * returns to ONGROUND when a downward ray from the feet hits Ground or JumpThroughGround. Jumping,
 * falling and landing dispatch OnJump, OnFalling and OnOnGround.
 */
using UnityEngine;

public class EnemyJumpComponent : JumpComponent
{
    SoundObject jumpSound;

    public void Awake()
    {
        jumpSound = transform.Find("Sounds/OnJumpSound").GetComponent<SoundObject>();

    }

    public override void OnJump()
    {
        if (jumpState == JumpState.ONGROUND)
        {
            rigidbody.AddForce(new Vector3(0, jumpPower, 0), ForceMode.Impulse);
            jumpState = JumpState.JUMPING;

            // Landing is only checked in INAIR or FALLING. This short JUMPING phase stops the ray
            // from counting the ground still under the feet at take-off.
            Invoke("OnJumped", 0.2f);

			jumpSound.Play(true);

            DispatchMessage("OnJump");
        }
    }

    protected override void OnJumped()
    {
        jumpState = JumpState.INAIR;
    }

    public override void OnJumpReleased()
    {

    }

    public void FixedUpdate()
    {
        if (jumpState == JumpState.INAIR)
        {
            // FALLING is set once the vertical velocity turns downward: the top of the arc.
            if (rigidbody.velocity.y < 0)
            {
                jumpState = JumpState.FALLING;
                DispatchMessage("OnFalling");
            }
        }

        RaycastHit hit;
        Physics.Raycast(transform.Find("BodyContainer/Feet").position, -transform.up, out hit, onGroundRayCastLength);
        Debug.DrawRay(transform.Find("BodyContainer/Feet").position, -transform.up * onGroundRayCastLength);

        if (hit.collider)
        {
            if (jumpState == JumpState.INAIR || jumpState == JumpState.FALLING)
            {
                OnObjectHitByRaycast(hit.collider);
            }
        }
        else
        {
            // Walking off an edge without jumping goes straight to INAIR, so the falling and
            // landing checks still apply.
            if (jumpState == JumpState.ONGROUND)
            {
                jumpState = JumpState.INAIR;
            }
        }

    }

    protected override void OnObjectHitByRaycast(Collider coll)
    {
        if (coll.gameObject.GetComponent<Ground>() || coll.gameObject.GetComponent<JumpThroughGround>())
        {
            jumpState = JumpState.ONGROUND;
            DispatchMessage("OnOnGround");
        }
    }
}
