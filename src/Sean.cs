/*
 * Two-stage boss coordinator that listens to StageCoachSean and NormalSean. At first the stage
 * coach throws bombs and forwards damage. The first damage after IsInSecondStage turns true
 * explodes the coach, and OnStageCoachExploded then moves NormalSean to the coach door, activates
 * it, rebinds the kill, save, loot, blood and blink parts to its children and starts its bomb
 * loop. On death the boss clears the invisible walls and dynamites, sends the horse off, and
 * enables the kill and save choices.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sean : BossEnemy {

	public Transform onStageCoachPosition;
	public Transform atStageCoachDoorPosition;

	public StageCoachSean stageCoachSean;
	public NormalSean normalSean;
	private Horse jillTheHorse;

	public float jillRunawayTime = 3;

	private void Start() {
		stageCoachSean.AddEventListener(gameObject);
		normalSean.AddEventListener(gameObject);

		jillTheHorse = GetComponentInChildren<Horse>();
	}
	
	private void Update() {
	}
	
	public void OnAppearAnimationDone() {
		DispatchMessage("OnAppearingDone");
	}

	public override void OnHealthFilledUp() {
		bloodSpawner = null;
		base.OnHealthFilledUp();
	}

	private bool isInFirstStage = true;

	public void DoAppear() {
		stageCoachSean.ShowSean();
	}

	public override void OnStartBossFight() {
		stageCoachSean.EnableCanBeHit();
		stageCoachSean.ThrowBomb();
	}
	
	public override void OnDie() {
		bossHealthBar.active = false;
		SceneUtils.FindObjects<InvisibleWall>().ForEach(invisibleWall => invisibleWall.collider.enabled = false);
		jillTheHorse.RunAway(jillRunawayTime);
		List<Dynamite> dynamites = SceneUtils.FindObjects<Dynamite>();
		for (int index = 0; index < dynamites.Count; index--, index++) {
			Dynamite dynamite = dynamites[index];
			dynamites.RemoveAt(index);
			Destroy(dynamite.gameObject);
		}
		
		
		bossKillAction.AddEventListener(gameObject);
		bossSaveAction.AddEventListener(gameObject);
		lootContainer.Drop();
		
		// The kill and save colliders are switched off at activation and turned on only here, so
		// the choice appears only on death.
		bossKillAction.collider.enabled = true;
		bossSaveAction.collider.enabled = true;
		
		GetComponent<SlomoComponent>().DoSlomo(true);
		if (cutSceneManagerToStartOnKill) {
			cutSceneManagerToStartOnKill.StartCutScene();
		} else {  
			Invoke("ReEnableCamera", cutSceneDelay); 
		}
		GiveLuckCharmToPlayer();
		normalSean.OnDie();
	}

	/// <summary>
	/// Receives OnDamaged from both forms; the first damage once the second stage is reached
	/// removes the coach's blink sprites and explodes the coach exactly once.
	/// </summary>
	public void OnDamaged(int damage) {
		OnHit(transform.position.y, damage);
		if (IsInSecondStage() && !stageCoachSean.HasExploded()) {
			foreach (Blink2D blink2D in stageCoachSean.GetComponentsInChildren<Blink2D>()) {
				blinkSprites.Remove(blink2D);
			}
			stageCoachSean.StopThrowing();
			stageCoachSean.DoExplode();
		}
	}

	public override void OnBossActionDone(bool isKilled) {
		// When spared, the normal form is deactivated.
		if (!isKilled) {
			normalSean.active = false;
		}
		base.OnBossActionDone(isKilled);
	}

	public override void OnBossDead() {
		normalSean.OnBossDead();
	}
	
	public void OnStageCoachExploded() {
		stageCoachSean.RemoveEventListener(gameObject);
		normalSean.transform.position = atStageCoachDoorPosition.position;
		normalSean.active = true;
		normalSean.Start();
		bossKillAction = GetComponentInChildren<BossActionKillObject>();
		bossSaveAction = GetComponentInChildren<BossActionSaveObject>();
		bossKillAction.collider.enabled = false;
		bossSaveAction.collider.enabled = false;
		lootContainer = GetComponentInChildren<DropContainer>();
		bloodSpawner = GetComponentInChildren<BloodSpawner>();
		bloodSplats = GetComponentInChildren<BloodSplats>();
		blinkSprites = new List<Blink2D>(normalSean.GetComponentsInChildren<Blink2D>());

		// Replaces the blood spawner found just above with realBloodSpawner.
		bloodSpawner = realBloodSpawner;
		normalSean.OnGround();
	}

	public Horse GetHorse() {
		return GetComponentInChildren<Horse>();
	}

	public List<StageCoachWheel> GetWheels() {
		return new List<StageCoachWheel>(GetComponentsInChildren<StageCoachWheel>());
	}

}
