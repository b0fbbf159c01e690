/*
 * Remembers whether this object has given up its gold bar, keeping a temporary and a permanent
 * slot. Start registers with the drop container and the player, then loads temporary data if any
 * exists and permanent data otherwise. Only the false state is ever written, so a carrier that
 * still holds its bar writes nothing. A permanent save clears the temporary slot, and so does game
 * over.
 */
using UnityEngine;

public class GoldBarCarrier : SaveComponent {

	public DropContainer dropContainerWithGold;

	private bool canHoldGoldBar = true;

	public override void Start() {
		if(dropContainerWithGold) {
			dropContainerWithGold.AddEventListener(gameObject);
		}
		
		SceneUtils.FindObject<Player>().AddEventListener(gameObject);
		
		if(LoadFullTmpData() == null || LoadFullTmpData().Length == 0)
			Load();
		else
			Load(true);
	}
	
	public void OnGameOver() {
		ResetTmpData();
	}

	void Update () {				
	}
	
	public void OnGoldBarPickedUp() {
		canHoldGoldBar = false;
	}
	
	public void OnGoldSpawned(GoldBar goldBar) {
		goldBar.AddEventListener(gameObject);
	}

	public override void Save (bool saveTmpData = false) {
		if(saveTmpData) {
			if(!canHoldGoldBar) {
				SaveTmpData(canHoldGoldBar + string.Empty);
				Logger.Log("saving tmp : " + canHoldGoldBar + string.Empty);	
			}
		} else {
			ResetTmpData();
			if(!canHoldGoldBar) {
				SaveData(canHoldGoldBar + string.Empty);
				Logger.Log("saving full : " + canHoldGoldBar + string.Empty);	
			}
		}
	}
	
	public override void Load (bool loadTmpData = false) {
		string data;
		if(loadTmpData) {
			data = LoadFullTmpData();
			Logger.Log("full tmp data " + data);
		} else {
			data = LoadFullData();
			Logger.Log("full data " + data);
		}
		
		// Only the text "False" counts; it also stops the drop container from dropping gold.
		if(data.Length > 0 && data == false + string.Empty) {
			canHoldGoldBar = false;
			if(dropContainerWithGold)
				dropContainerWithGold.dropsGoldBar = false;
		}
	}
}
