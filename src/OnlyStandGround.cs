using UnityEngine;

/// <summary>
/// Marks a collider as ground that is only to be stood on; it is neither Ground nor
/// JumpThroughGround.
/// </summary>
public class OnlyStandGround : MonoBehaviour
{
}
