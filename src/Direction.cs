/// <summary>
/// A horizontal facing, cast to int as the sign of x.
/// </summary>
public enum Direction
{
	LEFT = -1,
	NONE = 0,
	RIGHT = 1
}
