/// <summary>
/// Chip colours; each value is the chip's worth and ToString() the name of its sprite.
/// </summary>
public enum PokerChipType {
	WHITE = 1,
	RED = 5,
	GREEN = 25,
	ORANGE = 100,
	PURPLE = 500,
	BLUE = 5000,
	PINK = 25000,
	BLACK = 100000
}
