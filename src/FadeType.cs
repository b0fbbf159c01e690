/// <summary>
/// The kind of fade Fading2D was asked for; it comes back with "OnFadingDone".
/// </summary>
public enum FadeType
{
	DEFAULT,
	FADEOUT
}
