/*
 * Moves the roulette gun to a target and plays its live or blank shot sound on request.
 * MoveAndRotateTowards first sets the facing, then starts an iTween move that lasts moveTime
 * seconds. When the move completes, iTween calls OnGunMovingDone, which dispatches a message of
 * the same name carrying this gun to its listeners.
 */
using UnityEngine;

public class RouletteGun : DispatchBehaviour
{
	private SoundObject blankShootSound;
	private SoundObject shootSound;
	public float moveTime = 1f;

	// Use this for initialization
	void Start()
	{
		blankShootSound = transform.Find("BlankShootSound").GetComponent<SoundObject>();
		shootSound = transform.Find("ShootSound").GetComponent<SoundObject>();
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void MoveAndRotateTowards(Vector3 moveTarget)
	{
		Direction dirToMoveTo = MathUtils.GetHorizontalDirection(moveTarget, transform.position);
		// A 180 degree turn about y mirrors the gun whenever the target is not to the right.
		if (dirToMoveTo == Direction.RIGHT)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
		}
		else
		{
			transform.rotation = Quaternion.Euler(new Vector3(0.0f, 180f, 0.0f));
		}
		iTween.MoveTo(gameObject, new ITweenBuilder().SetPosition(moveTarget).SetTime(moveTime).SetOnComplete("OnGunMovingDone").SetOnCompleteTarget(gameObject).Build());
	}

	public void DoShoot()
	{
		shootSound.Play(true);
	}

	public void DoShootBlank()
	{
		blankShootSound.Play(true);
	}
	
	private void OnGunMovingDone()
	{
		DispatchMessage("OnGunMovingDone", this);
	}
}
