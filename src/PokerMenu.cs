using UnityEngine;

/// <summary>
/// The human player's poker menu: the pressed button's action is dispatched as
/// "OnPokerActionChosen".
/// </summary>
public class PokerMenu : Menu
{
	public override void OnMenuButtonPressed(MenuButtonType menuButtonType)
	{
		DispatchMessage("OnPokerActionChosen", ((PokerMenuButton)currentMenuButton).pokerAction);
	}
}
