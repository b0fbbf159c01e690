using UnityEngine;

public class EnableBossCutSceneComponent : CutSceneComponent {

	private BossEnemy bossEnemy;
	// Use this for initialization
	void Start () {
		this.bossEnemy = SceneUtils.FindObject<BossEnemy>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The boss is looked up again here because it may only exist by the time the step runs.
	/// </summary>
	public override void OnActivated () {
		this.bossEnemy = SceneUtils.FindObject<BossEnemy>();
		this.bossEnemy.EnableActivation();
		this.bossEnemy.Activate();
		this.OnFinished();
	}

	public override void OnDeActivated () {}
}
