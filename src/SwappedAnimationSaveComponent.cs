/*
 * Remembers that a character's animations were swapped. Save always writes "True", and Load then
 * swaps in newAnimationManager and hides the shadow. Game over, which it hears through the player,
 * erases the record.
 */
using UnityEngine;

public class SwappedAnimationSaveComponent : SaveComponent {

	public AnimationManager2D newAnimationManager;
	
	private bool hasSwappedAnimations = false;
	
	public void Awake () {
		SceneUtils.FindObject<Player>().AddEventListener(gameObject);
	}
	
	public void OnGameOver() {
		ResetData();
	}

	public override void Save (bool saveTmpData = false) {
		SaveData(true + string.Empty);
	}	
	
	public override void Load (bool loadTmpData = false) {
		string data = LoadFullData();
		if(data.Length > 0) {
			hasSwappedAnimations = data == false + string.Empty ? false : true;
		}
		
		if(hasSwappedAnimations) {
			GetComponent<CharacterControl>().SwapAnimationManager(newAnimationManager);
			GetComponent<ShadowComponent>().HideShadow();
		}
	}	
	
	
}
