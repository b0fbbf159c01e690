using UnityEngine;

public class StartBossFight : CutSceneComponent {

	public BossEnemy boss;

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Starts the boss fight and ends the step at once.
	/// </summary>
	public override void OnActivated() {
		this.boss.OnStartBossFight();
		this.DeActivate();
	}
}
