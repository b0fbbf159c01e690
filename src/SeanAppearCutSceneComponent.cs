using UnityEngine;

public class SeanAppearCutSceneComponent : CutSceneComponent {
	
	public Sean sean;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// The listener is added before the appear starts so the done event cannot be missed.
	/// </summary>
	public override void OnActivated () {
		this.sean.AddEventListener(this.gameObject);
		this.sean.DoAppear();
	}
	
	public void OnAppearingDone () {
		DeActivate();
	}
}
