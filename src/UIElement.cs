using UnityEngine;

/// <summary>
/// A piece of the on-screen UI: its renderers and texts are shown and hidden together.
/// </summary>
public class UIElement : MonoBehaviour
{
	/// <summary>
	/// With blink, its Blink2D children blink once to draw the eye.
	/// </summary>
	public void Show(bool blink = true)
	{
		SetShown(true);
		if (blink)
		{
			foreach (Blink2D blink2D in GetComponentsInChildren<Blink2D>())
			{
				blink2D.Blink();
			}
		}
	}

	public void Hide()
	{
		SetShown(false);
	}

	private void SetShown(bool shown)
	{
		foreach (Renderer uiRenderer in GetComponentsInChildren<Renderer>())
		{
			uiRenderer.enabled = shown;
		}
	}
}
