using UnityEngine;

public class ActivateObjectCutSceneComponent : CutSceneComponent {

	public GameObject gameObjectToActivate;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Activates the object and finishes straight away without waiting.
	/// </summary>
	public override void OnActivated () {
		this.gameObjectToActivate.active = true;
		this.DeActivate();
	}

}
