using UnityEngine;

public class WaitForTimeCutSceneComponent : CutSceneComponent {

	public float waitTime = 2f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Ends the step after waitTime seconds.
	/// </summary>
	public override void OnActivated () {
		Invoke("DeActivate", this.waitTime);
	}
}
