using UnityEngine;

public class IntroExtraSaveData : SaveExtraData
{
	public DisableColliderSavedComponent disableColliderSavedComponent;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Saves the intro state and turns off the collider before saving, so its disabled state is
	/// what gets stored.
	/// </summary>
	public override void DoSave ()
	{
		SceneUtils.FindObject<SwappedAnimationSaveComponent>().Save(false);
		SceneUtils.FindObject<SaveBraceletUIShowed>().Save(false);
		disableColliderSavedComponent.collider.enabled = false;
		disableColliderSavedComponent.Save(false);

	}
}
