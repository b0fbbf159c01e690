using UnityEngine;

/// <summary>
/// Picks a random child TeleportPosition for the boss to surface at.
/// </summary>
public class RandomTeleportPositions : MonoBehaviour
{
    private TeleportPosition[] teleportPositions;

	// Use this for initialization
	void Start ()
    {
        teleportPositions = GetComponentsInChildren<TeleportPosition>();
	}

    public TeleportPosition GetRandomTeleportPosition()
    {
        // The max is exclusive, so every index is valid; this needs at least one child position.
        int randomIndex = Random.Range(0, teleportPositions.Length);
        return teleportPositions[randomIndex];
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
