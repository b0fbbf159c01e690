using UnityEngine;

public class SeanbackIntoStageCoach : CutSceneComponent {
	public StageCoachSean stageCoachSean;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Ends once the stagecoach reports that Sean is hidden.
	/// </summary>
	public override void OnActivated () {
		this.stageCoachSean.AddEventListener(this.gameObject);
		this.stageCoachSean.HideSean();
	}

	public void OnSeanHidden () {
		this.DeActivate();
	}
}
