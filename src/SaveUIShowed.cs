/*
 * Save always writes "True"; on load, any nonempty text other than "False" activates and shows
 * uiToSave.
 */
using UnityEngine;

public class SaveUIShowed : SaveComponent {

	public UIElement uiToSave;
	
	public override void Save (bool saveTmpData = false) {
		SaveData(true + string.Empty);
	}	
	
	public override void Load (bool loadTmpData = false) {
		bool showUi = false;
		string data = LoadFullData();
		if(data.Length > 0) {
			showUi = data == false + string.Empty ? false : true;
		}
		
		if(showUi) {
			uiToSave.active = true;
			uiToSave.Show();
		}
	}	
}
