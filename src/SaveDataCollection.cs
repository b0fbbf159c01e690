/// <summary>
/// One slot's saved game, as SaveUtils writes and reads it.
/// </summary>
public class SaveDataCollection
{
	public Scene sceneName;
	public int checkPointNumber;
	public int luckAmount;
	public int cash;
	public int cashAtStartOfLevel;
	public int livesLeft;
	public BossNames carryingBoss;
	public bool isCarryingDeadBoss;
	public int extraHearts;
	public int extraLives;
	public bool playerCanThrowDynamite;
	public bool playerCanUseShotGun;
	public bool playerCanUseShield;
	/// <summary>
	/// Set by SaveUtils.LoadData when there was no save or it did not parse.
	/// </summary>
	public bool isCorrupt;
}
