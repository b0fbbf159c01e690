/*
 * Moves a character back and forth between two border transforms. Border positions are copied in
 * Awake or ResetPatrolPoints, so moving the transforms later has no effect until a reset. While
 * isPatroling is set, FixedUpdate moves the character and switches target once it is within
 * moveSpeed of the border on x.
 */
using UnityEngine;

public class PatrolComponent : MonoBehaviour
{
	public Transform leftPartolBorder;
	public Transform rightPatrolBorder;

	private Vector3 leftBorder;
	private Vector3 rightBorder;

	protected Vector3 currentBorderTargetPosition;

	bool isMovingToRightBorder = true;

	protected bool isPatroling;

    protected BodyControl bodyControl;
    private CharacterControl characterControl;

	public virtual void Awake()
	{
        bodyControl = GetComponent<BodyControl>();
        characterControl = GetComponent<CharacterControl>();
        
		if (leftPartolBorder && rightPatrolBorder)
		{
			leftBorder = leftPartolBorder.position;
			rightBorder = rightPatrolBorder.position;
			currentBorderTargetPosition = rightBorder;
		}

	}

	public virtual void FixedUpdate()
	{
		if (isPatroling)
		{	
            Vector2 direction =	MathUtils.CalculateDirection(transform.position, currentBorderTargetPosition);

            if (isMovingToRightBorder)
			{
                bodyControl.Move(1);
			}
			else
			{
                bodyControl.Move(-1);
			}
			
			ChooseNewPatrolTarget();
		}

	}

	protected void ChooseNewPatrolTarget()
	{
        // Only x is compared, against moveSpeed. With a moveSpeed of 0.5 and a target x of 10,
        // reaching x 9.6 turns the character toward the left border.
        if (Mathf.Abs(currentBorderTargetPosition.x - transform.position.x) <= bodyControl.moveSpeed)
        {
			if (isMovingToRightBorder)
			{
				currentBorderTargetPosition = leftBorder;
				isMovingToRightBorder = false;
			}
			else
			{
				currentBorderTargetPosition = rightBorder;
				isMovingToRightBorder = true;
			}

			// Subclasses can react to each turn here; the base version does nothing.
			OnNewPatrolTargetChosen();
        }
	}

	public void SetNewBorders(Transform newLeftPatrolBorder, Transform newRightPatrolBorder) 
	{
		leftPartolBorder = newLeftPatrolBorder;
		rightPatrolBorder = newRightPatrolBorder;

		ResetPatrolPoints();
	}

	/// <summary>
	/// Restarts toward the right border, using the current positions of the border transforms.
	/// </summary>
	public void ResetPatrolPoints()
	{
		leftBorder = leftPartolBorder.position;
		rightBorder = rightPatrolBorder.position;
		currentBorderTargetPosition = rightBorder;
		isMovingToRightBorder = true;
	}

	protected virtual void OnNewPatrolTargetChosen()
	{
	}

	public void StartPatroling()
	{
		isPatroling = true;
	}

	public void StopPatroling()
	{
		isPatroling = false;
	}
}
