using UnityEngine;

/// <summary>
/// A button of the poker menu: it stands for a poker action and shows its label in its TextMesh.
/// </summary>
public class PokerMenuButton : MenuButton
{
	public PokerActions pokerAction;

	public void SetText(string text)
	{
		GetComponentInChildren<TextMesh>().text = text;
	}
}
