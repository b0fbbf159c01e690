using UnityEngine;

/// <summary>
/// Marker component; its transform is used as a teleport spot.
/// </summary>
public class TeleportPosition : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
