/*
 * Walks a BodyControl in moveDirection with the walk animation playing until any BodyControl
 * touches moveTarget. Activation makes an immediate Move, and FixedUpdate repeats it every physics
 * step. Stopping plays the idle animation and reports completion through OnFinished.
 */
using UnityEngine;

public class MoveWithBodyControlCutSceneComponent : CutSceneComponent
{
	public BodyControl bodyControlToUse;
	public AnimationManager2D animationManager;
	public TriggerListener moveTarget;
	public string walkAnimationName = "Walking";
	public string idleAnimationName = "Idle";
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
			bodyControlToUse.Move((int)moveDirection);
		}
	}

	public override void OnActivated()
	{
		animationManager.PlayAnimationByName(walkAnimationName, false, false);
		bodyControlToUse.Move((int)moveDirection);
	}

	/// <summary>
	/// Subclasses override this to narrow which collider ends the walk.
	/// </summary>
	public virtual void OnListenerTrigger(Collider coll)
	{
		if (coll.gameObject.GetComponent<BodyControl>())
		{
			bodyControlToUse.Move(0);
			DeActivate();
		}
	}

	public override void OnDeActivated()
	{
		animationManager.PlayAnimationByName(idleAnimationName, false, false);
		OnFinished();
	}
}
