using UnityEngine;

/// <summary>
/// Marks a collider as a platform that is jumped through from below and landed on from above.
/// </summary>
public class JumpThroughGround : MonoBehaviour
{
}
