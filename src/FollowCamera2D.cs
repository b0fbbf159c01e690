using UnityEngine;

/// <summary>
/// Keeps the camera on gameObjectToFollow each frame: along x, and along y too when the follow type
/// says so. Sticky following sits on the target; otherwise the camera glides to it.
/// </summary>
public class FollowCamera2D : MonoBehaviour
{
	public enum FollowType
	{
		HORIZONTAL,
		HORIZONTAL_AND_VERTICAL
	}

	public GameObject gameObjectToFollow;
	public bool doStickyFollowing;
	public FollowType followType;
	public float followSpeed = 5f;

	void Update()
	{
		Vector3 targetPosition = GetFollowPosition();
		transform.position = doStickyFollowing ? targetPosition : Vector3.Lerp(transform.position, targetPosition, followSpeed * Time.deltaTime);
	}

	public void SwapFollowType(FollowType followType)
	{
		this.followType = followType;
	}

	public void SetPositionAtFollowingTarget()
	{
		transform.position = GetFollowPosition();
	}

	/// <summary>
	/// On the target's x, at the y of specialYPosition.
	/// </summary>
	public void SetPositionAtFollowingTargetAndSpecialYPosition(Transform specialYPosition)
	{
		transform.position = new Vector3(gameObjectToFollow.transform.position.x, specialYPosition.position.y, transform.position.z);
	}

	private Vector3 GetFollowPosition()
	{
		Vector3 targetPosition = gameObjectToFollow.transform.position;
		float y = followType == FollowType.HORIZONTAL ? transform.position.y : targetPosition.y;
		return new Vector3(targetPosition.x, y, transform.position.z);
	}
}
