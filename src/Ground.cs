using UnityEngine;

/// <summary>
/// Marks a collider as ground: characters land on it, and dynamite and ragdolls react to it.
/// </summary>
public class Ground : MonoBehaviour
{
}
