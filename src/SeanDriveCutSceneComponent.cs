/*
 * Drives the sean object sideways each physics step while the step is active, with its stage coach
 * colliders ignoring the player. Awake subscribes to moveTarget so that OnListenerTrigger arrives
 * here. When the stage coach reaches the target, the horse idles, the wheel animations stop,
 * collisions with the player come back and the step ends.
 */
using UnityEngine;

public class SeanDriveCutSceneComponent : CutSceneComponent {
	public Sean sean;
	public TriggerListener moveTarget;

	public float moveSpeed = 1;
	public Direction moveDirection = Direction.RIGHT;

	private Collider[] seanStageCoachColliders;


	// Use this for initialization
	void Awake () {
		this.moveTarget.AddEventListener(this.gameObject);
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (this.isActivated && this.sean.active) {
			// The direction's integer value multiplies moveSpeed, so a value of 1 with moveSpeed
			// 0.5 moves the object 0.5 units per physics step.
			this.sean.transform.position += new Vector3((int) this.moveDirection * this.moveSpeed, 0);
		}
	}

	public override void OnActivated () {
		this.sean.active = true;
		Player player = SceneUtils.FindObject<Player>();
		seanStageCoachColliders = this.sean.GetComponentInChildren<StageCoachSean>().GetComponents<Collider>();
		for (int i = 0; i < seanStageCoachColliders.Length; i++) {
			PhysicsUtils.IgnoreCollisionBetween(seanStageCoachColliders[i], player.collider);
			PhysicsUtils.IgnoreCollisionBetween(seanStageCoachColliders[i], player.GetFeetCollider());
		}
	}

	public void OnListenerTrigger (Collider coll) {
		// Other colliders entering the target are ignored.
		if (coll.gameObject.GetComponent<StageCoachSean>()) {
			this.sean.GetHorse().SwitchState(Horse.State.IDLE);
			this.sean.GetWheels().ForEach((StageCoachWheel wheel) => {
				wheel.GetComponent<Animation>().Stop();
			});
			Player player = SceneUtils.FindObject<Player>();
			for (int i = 0; i < seanStageCoachColliders.Length; i++) {
				PhysicsUtils.RestoreCollisionBetween(seanStageCoachColliders[i], player.collider);
				PhysicsUtils.RestoreCollisionBetween(seanStageCoachColliders[i], player.GetFeetCollider());
			}
			this.DeActivate();
		}
	}
}
