/// <summary>
/// Base of the special item pickups; each one hands itself to the player's SpecialItemComponent in
/// its own OnTriggerEnter.
/// </summary>
public abstract class SpecialItemDrop : Loot {
}
