/*
 * Saves whether the SpriteRenderer is enabled. Load can only turn it on: "True" enables it, and
 * anything else leaves the scene's setting.
 */
using UnityEngine;

public class SpriteSaveComponent : SaveComponent {

	public override void Save (bool saveTmpData = false) {
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		SaveData(sprite.enabled + string.Empty);
	}	
	
	public override void Load (bool loadTmpData = false) {
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		string[] splittedData = LoadDataSplitted();
		if(splittedData.Length > 0 && splittedData[0] == true + string.Empty) {
			sprite.enabled = true;
		}
	}	
}
