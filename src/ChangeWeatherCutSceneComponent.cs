/*
 * Applies one entry of weatherTypes every weatherChangeTimeout seconds, with the first one
 * interval after activation. The step ends when the list runs out, unless loopForEver starts it
 * again from the first entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeWeatherCutSceneComponent : CutSceneComponent {

	public bool loopForEver = false;
	public List<WeatherType> weatherTypes;

	public float weatherChangeTimeout = 1f;

	/// <summary>
	/// Index of the next entry to apply; OnActivated does not reset it.
	/// </summary>
	private int weatherIndex = 0;

	public override void OnActivated () {
		Invoke("ChangeWeather", this.weatherChangeTimeout);
	}

	private void ChangeWeather () {
		if (this.weatherIndex < this.weatherTypes.Count) {
			SceneUtils.FindObject<WeatherManager>().SwitchWeather(this.weatherTypes[this.weatherIndex]);
			this.weatherIndex++;
			Invoke("ChangeWeather", this.weatherChangeTimeout);
		} else {
			// When looping, entry 0 is applied right away instead of after an extra interval.
			if (this.loopForEver) {
				this.weatherIndex = 0;
				SceneUtils.FindObject<WeatherManager>().SwitchWeather(this.weatherTypes[this.weatherIndex]);
				this.weatherIndex++;
				Invoke("ChangeWeather", this.weatherChangeTimeout);
			} else {
				this.DeActivate();
			}
		}
	}

	public override void OnDeActivated () {
		CancelInvoke("ChangeWeather");
		this.OnFinished();
	}
}
