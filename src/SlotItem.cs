using UnityEngine;

/// <summary>
/// A picture on a slot machine wheel. Three of one slotItemType win; a winable item with loot then
/// pays it out (gold as goldPayout coins).
/// </summary>
public class SlotItem : MonoBehaviour
{
	/// <summary>
	/// The kinds of pictures, after the pickups the game drops.
	/// </summary>
	public enum SlotItemType
	{
		GOLD,
		LUCK,
		HEART,
		LIFE
	}

	public SlotItemType slotItemType;
	public bool isWinable;
	public Loot loot;
}
