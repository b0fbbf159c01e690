/*
 * Base walking cut scene. While active, FixedUpdate moves characterControl in moveDirection every
 * physics step until a Player touches moveTarget, which stops the character and deactivates.
 */
using UnityEngine;

public class MoveCutSceneComponent : CutSceneComponent
{
	public CharacterControl characterControl;
	public TriggerListener moveTarget;
	public bool walk = false;
	public bool deActivateOnFinish = false;
	public Direction moveDirection = Direction.RIGHT;

	// Use this for initialization
	void Awake()
	{
		moveTarget.AddEventListener(gameObject);
	}

	void FixedUpdate()
	{
		if (isActivated)
		{
			characterControl.DoMove((int)moveDirection);
		}
	}
	
	public void OnListenerTrigger(Collider coll)
	{
		if (coll.gameObject.GetComponent<Player>())
		{
			characterControl.DoMove(0);
			DeActivate();
		}
	}

	public override void OnActivated()
	{
		if (walk)
		{
			characterControl.GetComponent<BodyControl>().OnWalking();
		}
	}

	/// <summary>
	/// The walk animation is ended only when walk is set, and deActivateOnFinish disables the
	/// character only in that case too. OnFinished runs either way.
	/// </summary>
	public override void OnDeActivated()
	{
		if (walk)
		{
			characterControl.GetComponent<BodyControl>().OnWalkingDone();
			if (deActivateOnFinish)
			{
				characterControl.active = false;
			}
		}
		OnFinished();
	}
}
