using UnityEngine;

/// <summary>
/// The player's opponent at russian roulette in town; the RouletteComponent beside it calls OnDie
/// when he loses.
/// </summary>
public class RouletteRussian : MonoBehaviour
{
	public void OnDie()
	{
		GetComponent<CharacterControl>().OnDeath();
	}
}
