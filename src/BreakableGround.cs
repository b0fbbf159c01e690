using UnityEngine;

/// <summary>
/// Ground that rolling dynamite breaks, in the order of number; a broken ground is gone.
/// </summary>
public class BreakableGround : Ground
{
	public int number;

	public void DoBreak () {
		gameObject.active = false;
	}
}
