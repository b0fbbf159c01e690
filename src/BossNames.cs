/// <summary>
/// The bosses the player can carry off; None when carrying none. The names show in prompts and in
/// the undertaker's "Burrying-" animation names.
/// </summary>
public enum BossNames
{
	None,
	Miner,
	Morton,
	Sean,
	Roulette
}
