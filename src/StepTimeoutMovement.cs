using UnityEngine;

/// <summary>
/// Moves its object towards moveTarget in steps along x, one step every stepTimeout seconds,
/// until the object's own collider enters moveTarget's trigger; then dispatches OnStepMovingDone.
/// </summary>
public class StepTimeoutMovement : DispatchBehaviour
{
	public TriggerListener moveTarget;
	public float stepDistance = 0.1f;
	public float stepTimeout = 0.05f;

	private bool isMoving;

	public void StartMoveStep()
	{
		moveTarget.AddEventListener(gameObject);
		isMoving = true;
		MoveStep();
	}

	private void MoveStep()
	{
		transform.position += new Vector3((int)MathUtils.GetHorizontalDirection(moveTarget.transform.position, transform.position) * stepDistance, 0f, 0f);
		Invoke("MoveStep", stepTimeout);
	}

	public void OnListenerTrigger(Collider coll)
	{
		if (isMoving && coll.gameObject == gameObject)
		{
			isMoving = false;
			CancelInvoke("MoveStep");
			DispatchMessage("OnStepMovingDone", this);
		}
	}
}
