using UnityEngine;

/// <summary>
/// Holds one child per weather, named after its WeatherType; only the current weather's child is
/// active.
/// </summary>
public class WeatherManager : MonoBehaviour
{
	public void SwitchWeather(WeatherType weatherType)
	{
		foreach (Transform weather in transform)
		{
			weather.gameObject.active = weather.name == weatherType.ToString();
		}
	}
}
