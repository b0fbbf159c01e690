/*
 * Save writes "Burried". Load checks for it after 0.6 seconds and then calls SetBurriedState on
 * the UnderTaker.
 */
using UnityEngine;

public class UnderTakerSaveComponent : SaveComponent {
	
	override public void Save(bool saveTmpData = false) {
		SaveData("Burried");
	}
	
	public override void Load (bool loadTmpData = false) {
		Invoke("LoadDelayed", .6f);
	}
	
	/*
		Delayed otherwise objects that are not loaded at game start will not dispatch after the
		loading is done.
	*/
	private void LoadDelayed() {
		string data = LoadFullData();
		if(data.Contains("Burried")) {
			UnderTaker underTaker = GetComponent<UnderTaker>();
			underTaker.SetBurriedState();
		}
	}
}
