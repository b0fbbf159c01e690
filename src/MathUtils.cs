using UnityEngine;

public static class MathUtils
{
	/// <summary>
	/// The unit vector from origin towards target (zero when they meet).
	/// </summary>
	public static Vector3 CalculateDirection(Vector3 target, Vector3 origin)
	{
		return (target - origin).normalized;
	}

	/// <summary>
	/// Whether target lies left or right of origin; NONE when level in x.
	/// </summary>
	public static Direction GetHorizontalDirection(Vector3 target, Vector3 origin)
	{
		return (Direction)System.Math.Sign(target.x - origin.x);
	}
}
