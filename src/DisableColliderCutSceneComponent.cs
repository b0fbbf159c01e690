using UnityEngine;

public class DisableColliderCutsceneComponent : CutSceneComponent {

	public Collider colliderToDisable;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Disables the collider and finishes at once.
	/// </summary>
	public override void OnActivated () {
		this.colliderToDisable.enabled = false;
		this.DeActivate();
	}

}
