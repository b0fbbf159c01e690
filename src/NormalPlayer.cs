/*
 * Player with no added behaviour of its own.
 */
using UnityEngine;

public class NormalPlayer : Player {
}
