/// <summary>
/// The weathers a WeatherManager can show; each is the name of one of its children.
/// </summary>
public enum WeatherType
{
	SUNNY,
	CLOUDY,
	RAINY,
	STORMY
}
