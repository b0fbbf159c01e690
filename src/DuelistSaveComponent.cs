/*
 * Saves whether the duelist is dead as bool text. Loading text that contains "True" marks it dead
 * and deactivates its GameObject; SetDead only changes memory until Save runs.
 */
using UnityEngine;

public class DuelistSaveComponent : SaveComponent {
	
	private bool isDead = false;
	
	public override void Load (bool loadTmpData) {
		string data = LoadFullData();
		if(data.Length > 0) {
			if(data.Contains(true + string.Empty)) {
				isDead = true;
				gameObject.SetActive(false);
			}
		}
	}
	
	public override void Save (bool saveTmpData) {
		SaveData(isDead + string.Empty);
	}
	
	public void SetDead(bool isDead) {
		this.isDead = isDead;
	}
}
