using UnityEngine;

/// <summary>
/// The horse's seat: its collider is what the rider sits on. PlayerOnHorseSpawner switches the collider
/// on before it puts the player on the horse; HorseRideComponent seats the rider here.
/// </summary>
public class HorseRideCollider : MonoBehaviour
{
}
