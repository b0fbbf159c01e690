/*
 * Records a finished burial as "DoneGrave". On load, any text containing "Done" disables the
 * trigger and sends OnBossBurried for "DoneGrave" and OnBossJailed otherwise.
 */
using UnityEngine;

public class GraveSaveComponent : SaveComponent {

	public override void Save (bool saveTmpData = false) {			
		SaveData("DoneGrave");
	}	
	
	public override void Load (bool loadTmpData = false) {
		string data = LoadFullData();
		if(data.Contains("Done")) {
			collider.enabled = false;

			if(data.Contains("DoneGrave")) {
				GetComponent<Grave>().DispatchBurriedMessage();	
			} else {
				GetComponent<Grave>().DispatchJailedMessage();	
			}
		}
	}	
}
