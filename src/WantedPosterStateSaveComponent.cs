/*
 * Remembers whether the wanted poster was taken. It listens to the child WantedPoster, whose
 * OnPosterTaken message hides the prompt, applies the taken state and saves. On load, "True"
 * applies the same state without saving; applying it shows the poster in the UI and deactivates
 * the poster object.
 */
using UnityEngine;

public class WantedPosterStateSaveComponent : SaveComponent {
	
	private bool isTaken = false;
	private WantedPoster wantedPoster;

	private void Awake() {
		wantedPoster = GetComponentInChildren<WantedPoster>();
		if(wantedPoster) {
			wantedPoster.AddEventListener(gameObject);
		}
	}

	public override void Save (bool saveTmpData = false) {
		SaveData(isTaken + string.Empty);
	}	
	
	public override void Load (bool loadTmpData = false) {
		string data = LoadFullData();
		if(data.Length > 0) {
			isTaken = data == true + string.Empty ? true : false;
			if(isTaken) {
				OnTaken();	
			}
		}
	}
	
	public void OnPosterTaken() {
		SceneUtils.FindObject<PressActionDisplay>().Hide();
		OnTaken();
		Save();
	}
	
	public void OnTaken() {
		GetComponentInChildren<WantedPoster>().OnTaken();
		isTaken = true;
	}
	
	public bool IsTaken() {
		return isTaken;
	}
}
