using UnityEngine;

public static class TransformUtils
{
	/// <summary>
	/// Whether the transform's position is within the camera's view.
	/// </summary>
	public static bool IsInScreen(Camera camera, Transform transform)
	{
		Vector3 point = camera.WorldToViewportPoint(transform.position);
		return point.x >= 0f && point.x <= 1f && point.y >= 0f && point.y <= 1f;
	}
}
