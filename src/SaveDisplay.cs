using UnityEngine;

/// <summary>
/// The sign that the game was saved at a checkpoint: its renderers are shown for showTime seconds
/// and hidden again.
/// </summary>
public class SaveDisplay : MonoBehaviour
{
	public float showTime = 2;

	/// <summary>
	/// Showing again while shown starts the time over.
	/// </summary>
	public void Show()
	{
		SetShown(true);
		CancelInvoke("Hide");
		Invoke("Hide", showTime);
	}

	private void Hide()
	{
		SetShown(false);
	}

	private void SetShown(bool shown)
	{
		foreach (Renderer saveRenderer in GetComponentsInChildren<Renderer>())
		{
			saveRenderer.enabled = shown;
		}
	}
}
