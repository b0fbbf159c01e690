using UnityEngine;

/// <summary>
/// A hint, such as the one of a locked door: its renderers are shown for a while and hidden again.
/// </summary>
public class SimpleTutorialComponent : MonoBehaviour
{
	/// <summary>
	/// Showing again while shown starts the time over.
	/// </summary>
	public void ShowForTime(float time)
	{
		SetShown(true);
		CancelInvoke("Hide");
		Invoke("Hide", time);
	}

	private void Hide()
	{
		SetShown(false);
	}

	private void SetShown(bool shown)
	{
		foreach (Renderer tutorialRenderer in GetComponentsInChildren<Renderer>())
		{
			tutorialRenderer.enabled = shown;
		}
	}
}
