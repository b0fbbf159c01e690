using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A piece of the on-screen UI: its renderers and texts are hidden together, and shown again as they were.
/// </summary>
public class UIElement : MonoBehaviour
{
	/// <summary>
	/// The renderers Hide turned off. Show turns on only these, so what a display keeps off itself (an item not
	/// held, a lost heart, the coin's other face, an empty slot of the drum) stays off.
	/// </summary>
	private List<Renderer> hiddenRenderers = new List<Renderer>();

	/// <summary>
	/// With blink, its Blink2D children blink once to draw the eye.
	/// </summary>
	public void Show(bool blink = true)
	{
		foreach (Renderer uiRenderer in hiddenRenderers)
		{
			if (uiRenderer)
			{
				uiRenderer.enabled = true;
			}
		}
		hiddenRenderers.Clear();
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
		foreach (Renderer uiRenderer in GetComponentsInChildren<Renderer>())
		{
			if (uiRenderer.enabled)
			{
				hiddenRenderers.Add(uiRenderer);
				uiRenderer.enabled = false;
			}
		}
	}
}
