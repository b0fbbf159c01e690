using UnityEngine;

public class HealthFillup : CutSceneComponent {

	public BossEnemy boss;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Ends only when the boss reports that its health has filled up.
	/// </summary>
	public override void OnActivated () {
		this.boss.FillUpHealth();
		this.boss.AddEventListener(this.gameObject);
	}

	public void OnHealthFillingUpDone () {
		DeActivate();
	}
}
