using UnityEngine;

/// <summary>
/// A button of a menu. The menu selects, unselects and presses it; a press dispatches
/// "OnMenuButtonPressed" with the button's type to the menu, which listens to its buttons. The
/// selected one shows its label in selectedColor.
/// </summary>
public class MenuButton : DispatchBehaviour
{
	public MenuButtonType menuButtonType;
	public Color selectedColor = Color.yellow;
	public Color unSelectedColor = Color.white;

	public virtual void OnPressed()
	{
		DispatchMessage("OnMenuButtonPressed", menuButtonType);
	}

	public virtual void OnSelected()
	{
		GetComponentInChildren<TextMesh>().color = selectedColor;
	}

	public virtual void OnUnSelected()
	{
		GetComponentInChildren<TextMesh>().color = unSelectedColor;
	}
}
