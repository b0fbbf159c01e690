using UnityEngine;

/// <summary>
/// Marks an unseen wall; a boss fight switches its collider on to close the arena and off again.
/// </summary>
public class InvisibleWall : MonoBehaviour
{
}
