using UnityEngine;

/// <summary>
/// One thing the duck companion does. The DuckActionManager binds it to the duck, starts it, listens to
/// it and disables it; while active it runs OnUpdate every physics step (BodyControl's kinematic moves
/// take a step per call). FinishAction hands the duck to the next action through the manager's
/// SwitchState.
/// </summary>
public class DuckAction : DispatchBehaviour
{
	public DuckActionType duckActionType;
	/// <summary>
	/// While this action is active, an action of lower priority cannot take over.
	/// </summary>
	public int priority;
	public bool canBeInterrupted = true;

	protected GameObject flyTarget;
	protected BodyControl duckBodyControl;
	protected DuckCompanion duck;

	private bool isActive;

	private void FixedUpdate()
	{
		if (isActive)
		{
			OnUpdate();
		}
	}

	public void SetBodyControl(BodyControl bodyControl)
	{
		duckBodyControl = bodyControl;
	}

	public void SetDuck(DuckCompanion duck)
	{
		this.duck = duck;
	}

	public void SetFlyTarget(GameObject newTarget)
	{
		flyTarget = newTarget;
	}

	public void StartAction()
	{
		isActive = true;
		OnStarted();
	}

	/// <summary>
	/// Pending Invokes of the action are left alone; once the manager stops listening they can no
	/// longer switch the duck.
	/// </summary>
	public void Disable()
	{
		isActive = false;
	}

	public bool IsActive()
	{
		return isActive;
	}

	/// <summary>
	/// Stops counting as active first, so the manager's CanSwitchToState lets the next action in
	/// whatever this one's priority. The request goes to the listening manager as "SwitchState".
	/// </summary>
	protected void FinishAction(DuckActionType nextDuckActionType)
	{
		isActive = false;
		DispatchMessage("SwitchState", nextDuckActionType);
	}

	/// <summary>
	/// A collider the duck touched while this action is current.
	/// </summary>
	public virtual void OnTriggered(Collider collider)
	{
	}

	protected virtual void OnStarted()
	{
	}

	protected virtual void OnUpdate()
	{
	}

	protected void PlayAnimationByName(string animationName)
	{
		duck.PlayAnimationByName(animationName);
	}

	/// <summary>
	/// The duck is carried by newParent, as on the player's shoulder.
	/// </summary>
	protected void AttachTo(Transform newParent)
	{
		duck.transform.parent = newParent;
	}

	public void Detach()
	{
		duck.transform.parent = null;
	}
}
