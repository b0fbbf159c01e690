using UnityEngine;

/// <summary>
/// The on-screen prompt "press (button) to (action)": a "press (button) to" part for the action
/// button, another for the door button, and the action's text.
/// </summary>
public class PressActionDisplay : MonoBehaviour
{
	public PressActionText actionButtonPrompt;
	public PressActionText doorButtonPrompt;
	public TextMesh actionText;

	/// <summary>
	/// With isDoorAction the door button is shown, as doors are entered with DoorEnter, not Shoot.
	/// </summary>
	public void Show(string action, bool isDoorAction = false)
	{
		Hide();
		actionText.text = action;
		(isDoorAction ? doorButtonPrompt : actionButtonPrompt).Show();
	}

	public void Hide()
	{
		actionText.text = string.Empty;
		actionButtonPrompt.Hide();
		doorButtonPrompt.Hide();
	}
}
