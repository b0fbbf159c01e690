/*
 * During the inherited walk, switches the WeatherManager to each entry of weatherTypes in order,
 * one every weatherChangeTimeout seconds, the first that long after activation.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveAndhChangeWeatherCutSceneComponent : MoveCutSceneComponent
{
	public List<WeatherType> weatherTypes;
	private int weatherIndex;
	public float weatherChangeTimeout = 1f;
	
	public override void OnActivated()
	{
		base.OnActivated();
		Invoke("ChangeWeather", weatherChangeTimeout);
	}

	private void ChangeWeather()
	{
		// The chain stops past the last entry; weatherIndex is never reset, so a later activation
		// continues from there.
		if (weatherIndex < weatherTypes.Count)
		{
			SceneUtils.FindObject<WeatherManager>().SwitchWeather(weatherTypes[weatherIndex]);
			weatherIndex++;
			Invoke("ChangeWeather", weatherChangeTimeout);
		}
	}

	public override void OnDeActivated()
	{
		base.OnDeActivated();
		CancelInvoke("ChangeWeather");
	}
}
