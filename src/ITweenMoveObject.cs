using UnityEngine;

/// <summary>
/// A cutscene step that slides its object to moveTarget with iTween and ends when it gets there.
/// </summary>
public class ITweenMoveObject : CutSceneComponent
{
	public Transform moveTarget;
	public float moveTime = 1f;

	public override void OnActivated()
	{
		iTween.MoveTo(gameObject, new ITweenBuilder().SetPosition(moveTarget.position).SetTime(moveTime)
			.SetOnComplete("DeActivate").SetOnCompleteTarget(gameObject).Build());
	}
}
