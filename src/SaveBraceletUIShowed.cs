/*
 * Brings the bracelet UI back on load once it has been saved, resetting its luck display to 0.
 * Save always writes "True", and game over, which it hears through the player, erases the record.
 */
using UnityEngine;

public class SaveBraceletUIShowed : SaveComponent {

	public void Awake () {
		SceneUtils.FindObject<Player>().AddEventListener(gameObject);
	}
	
	public void OnGameOver() {
		ResetData();
	}

	public UIElement braceletToSave;
	
	public override void Save (bool saveTmpData = false) {
		// This writes straight through SaveUtils with villageNumber and objectName. On load, any
		// nonempty text other than "False" counts as shown.
		SaveUtils.SaveDataForSavedObjects(villageNumber, objectName, true + string.Empty);
	}	
	
	public override void Load (bool loadTmpData = false) {
		bool showUi = false;
		string data = LoadFullData();
		if(data.Length > 0) {
			showUi = data == false + string.Empty ? false : true;
		}
		
		if(showUi) {
			braceletToSave.active = true;
			braceletToSave.GetComponent<LuckBracelet>().OnUpdateLuck(0);
			braceletToSave.Show();
		}
	}	
}
