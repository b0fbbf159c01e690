using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A vertical list of buttons. While active, pushing the "Vertical" axis up or down moves the
/// selection one button per push (wrapping round), and "menu_select" presses the selected button,
/// which comes back here as OnMenuButtonPressed with its type.
/// </summary>
public abstract class Menu : DispatchBehaviour
{
	/// <summary>
	/// Top to bottom.
	/// </summary>
	public List<MenuButton> menuButtons;
	public Scene sceneAfterStartPressed;
	public bool isActive = true;

	protected MenuButton currentMenuButton;
	protected int currentIndex;
	/// <summary>
	/// The axis must come back to rest before the next step.
	/// </summary>
	private bool isVerticalReleased = true;

	/// <summary>
	/// Listens to every button and selects the first.
	/// </summary>
	public virtual void Start()
	{
		foreach (MenuButton menuButton in menuButtons) {
			menuButton.AddEventListener(gameObject);
		}
		currentMenuButton = menuButtons[currentIndex];
		currentMenuButton.OnSelected();
	}

	private void Update()
	{
		if (!isActive) { return; }

		float vertical = Input.GetAxis("Vertical");
		if (vertical == 0) {
			isVerticalReleased = true;
		} else if (isVerticalReleased) {
			isVerticalReleased = false;
			// Up is towards the first button.
			SelectMenuButton(currentIndex + (vertical > 0 ? -1 : 1));
		}

		if (Input.GetButtonDown("menu_select")) {
			currentMenuButton.OnPressed();
		}
	}

	private void SelectMenuButton(int index)
	{
		currentMenuButton.OnUnSelected();
		currentIndex = (index + menuButtons.Count) % menuButtons.Count;
		currentMenuButton = menuButtons[currentIndex];
		currentMenuButton.OnSelected();
	}

	public abstract void OnMenuButtonPressed(MenuButtonType menuButtonType);

	protected virtual void OnStartNewGame()
	{
		Loader.LoadScene(sceneAfterStartPressed);
	}
}
