using UnityEngine;

/// <summary>
/// Slides itself to moveTarget with iTween once it starts, as when a cutscene activates it.
/// </summary>
public class ITweenMoveObject : MonoBehaviour
{
	public Transform moveTarget;
	public float moveTime = 1f;

	void Start()
	{
		iTween.MoveTo(gameObject, new ITweenBuilder().SetPosition(moveTarget.position).SetTime(moveTime).Build());
	}
}
