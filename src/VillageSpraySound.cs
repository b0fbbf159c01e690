using UnityEngine;

/// <summary>
/// The sound of the town's name being sprayed on screen when the player arrives in town.
/// </summary>
public class VillageSpraySound : SoundObject
{
}
