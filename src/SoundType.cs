/// <summary>
/// What a SoundObject plays: effects or background music, each with its own saved volume.
/// </summary>
public enum SoundType
{
	FX,
	BG
}
