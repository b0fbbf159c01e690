/*
 * Records a jailed boss as "DoneJail". On load, "DoneJail" plays the animation if there is one,
 * shows bossInJail and dispatches OnBossJailed; other text containing "Done" dispatches
 * OnBossBurried. In both cases the collider is disabled.
 */
using UnityEngine;

public class JailSaveComponent : SaveComponent {
	
	public override void Save (bool saveTmpData = false) {
		SaveData("DoneJail");
	}	
	
	public override void Load (bool loadTmpData = false) {
		string data = LoadFullData();
		Logger.Log(data + " " + name);
		if(data.Contains("Done")) {
			
			if(data.Contains("DoneJail")) {
				if(animation) {// This is just placed here for certain existing designs.
					animation.Play();
				}
				
				GetComponent<Jail>().bossInJail.active = true;
				GetComponent<Jail>().DispatchJailedMessage();
			} else {
				GetComponent<Jail>().DispatchBurriedMessage();	
			}
			
			if(collider) {
				collider.enabled = false;
			}
		}
	}	
}
