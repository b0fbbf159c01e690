/// <summary>
/// The game's scenes; ToString() is the name that Application.LoadLevel gets.
/// </summary>
public enum Scene
{
	MenuScene,
	ControlsScene,
	Intro,
	CloverCreek,
	CloverCreek_7_Test,
	Shop,
	Saloon,
	Jail,
	YourRoom,
	Mine,
	Desert,
	Thanks
}
