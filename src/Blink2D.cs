using UnityEngine;

/// <summary>
/// Makes its sprite blink, blinkTime seconds on and blinkTime off for each blink: on, it is tinted with
/// blinkColor when usesColor, and see-through otherwise. Off, it has the colour it had before.
/// </summary>
public class Blink2D : MonoBehaviour
{
	public bool usesColor = true;
	public Color blinkColor = Color.red;
	public float blinkTime = 0.1f;

	private Color normalColor;
	private int togglesLeft;

	/// <summary>
	/// A new blink cuts the one going on short and starts over.
	/// </summary>
	public void Blink(int times = 1)
	{
		if (togglesLeft % 2 == 0)
		{
			normalColor = renderer.material.color;
		}
		togglesLeft = times * 2;
		CancelInvoke("Toggle");
		Toggle();
	}

	private void Toggle()
	{
		togglesLeft--;
		renderer.material.color = togglesLeft % 2 == 0 ? normalColor : usesColor ? blinkColor : Color.clear;
		if (togglesLeft > 0)
		{
			Invoke("Toggle", blinkTime);
		}
	}
}
