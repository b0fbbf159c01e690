/*
 * Saves whether the collider is enabled and restores it, where only "False" disables it. It
 * listens to the player and erases its data on game over.
 */
using UnityEngine;

public class DisableColliderSavedComponent : SaveComponent {

	public void Awake () {
		SceneUtils.FindObject<Player>().AddEventListener(gameObject);
	}
	
	public void OnGameOver() {
		ResetData();
	}

	public override void Save (bool saveTmpData = false) {
		SaveData(collider.enabled + string.Empty);
	}	
	
	public override void Load (bool loadTmpData = false) {
		string data = LoadFullData();
		if(data.Length > 0) {
			collider.enabled = data == false + string.Empty ? false : true;
		}
	}	
}
