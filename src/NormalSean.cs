/*
 * Boss form that throws bombs in a loop. A grab picks a random bomb and plays its grab animation,
 * the throw animation follows, and then a copy is spawned and launched and the next grab is
 * scheduled throwTimeout later. Rolling bombs break breakable grounds in ascending number order
 * and afterwards roll at the player, while other bombs fly at target. Hits are forwarded as
 * OnDamaged, and OnDie cancels the loop.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NormalSean : Enemy {

	public Transform target;
	public Transform throwPosition;
	public List<EnemyDynamite> bombs;
	public float throwTimeout = 2.0f; //interval in seconds of how fast Sean throws bombs

	private EnemyDynamite bombToThrow;

	/// <summary>
	/// Sorted numbers of the scene's breakable grounds; currentIndex is the next one a rolling bomb
	/// targets.
	/// </summary>
	private List<int> breakableGroundIndexes;
	private int currentIndex = 0;

	private State state;

	private EnemyLuckComponent enemyLuckComponent;
	private Animation2D luckAnimation;

	private bool canBeHit;

	private enum State {

		Idle,
		Throwing,
		Grabbing,
		Dead

	}

	/// <summary>
	/// Sean calls this again on activation; that rebuilds the list but leaves currentIndex
	/// unchanged.
	/// </summary>
	public override void Start() {
		breakableGroundIndexes = new List<int>();
		animationManager = GetComponentInChildren<AnimationManager2D>();
		foreach (BreakableGround breakableGround in SceneUtils.FindObjects<BreakableGround>()) {
			breakableGroundIndexes.Add(breakableGround.number);
		}
		breakableGroundIndexes.Sort();
	}

	public override void Awake() {
		enemyLuckComponent = GetComponentInChildren<EnemyLuckComponent>();
		enemyLuckComponent.AddEventListener(gameObject);
		luckAnimation = transform.Find("BodyContainer/Animations/LuckAnimationsContainer/LuckAnimation").GetComponent<Animation2D>();

		vitalPoint = transform.Find("BodyContainer/VitalPoint");
	}

	private void Update() {
	}

	public void DoGrabBomb() {
		canBeHit = true;
		// Drops any pending scheduled grab so that a call made early does not start a second loop.
		this.CancelInvoke("DoGrabBomb");
		int bombIndex = UnityEngine.Random.Range(0, bombs.Count);
		bombToThrow = bombs[bombIndex];

		animationManager.PlayAnimationByName("Grab" + bombToThrow.name);
		// Subscribing makes OnAnimationDone fire when the grab ends, which chains into the throw
		// animation.
		animationManager.AddEventListenerTo("Grab" + bombToThrow.name, gameObject);
	}
	
	public override void OnHit(float onHitPositionY, int damage) {
		DispatchMessage("OnDamaged", damage);
	}
	
	public void OnLuckApplied(LuckObject luckObject) {
		if (!luckObject.usesPlayerLuck) {
			luckAnimation.Play();
		}
	}
	
	public override void OnDie() {
		DispatchMessage("OnUnstuckKnife", null);
		this.CancelInvoke("DoGrabBomb");
		canBeHit = false;

		vitalPoint = null;
		enemyLuckComponent.active = false;
		collider.enabled = false;
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;

		animationManager.PlayAnimationByName("Death", true);
		animationManager.AddEventListenerTo("Death", gameObject);
	}

	public override void OnKnifeHit(float onHitPositionY, int damage) {
		DispatchMessage("OnDamaged", damage);
	}	

	public void OnAnimationDone(Animation2D animation2D) {
		// The animation names drive the phases: Grab leads to Throwing, Throwing spawns the bomb,
		// and Death leads to NearDeath.
		if (animation2D.name.StartsWith("Grab")) {
			animationManager.PlayAnimationByName("Throwing" + bombToThrow.name);
			animationManager.AddEventListenerTo("Throwing" + bombToThrow.name, gameObject);
		}

		if (animation2D.name == "Death") {
			animationManager.PlayAnimationByName("NearDeath");
			// Subscribes to the player's character control events once the near-death pose begins.
			SceneUtils.FindObject<Player>().GetCharacterControl().AddEventListener(gameObject);
		}
		if (animation2D.name.StartsWith("Throwing")) {
			EnemyDynamite bomb = (EnemyDynamite)GameObject.Instantiate(bombToThrow, throwPosition.position, Quaternion.identity);

			if (bomb is RollingDynamite) {
				RollingDynamite rollingDynamite = (RollingDynamite) bomb;
				
				// Example: grounds numbered 3, 1 and 2 are targeted as 1, 2 and then 3 by the
				// first three rolling bombs; later ones roll to the player.
				if (currentIndex < breakableGroundIndexes.Count) {
					BreakableGround breakableGround = SceneUtils.FindObjects<BreakableGround>().
						Find(delegate(BreakableGround tmpBreakableGround) {
							        return tmpBreakableGround.number == breakableGroundIndexes[currentIndex];
						        });
					currentIndex++;
					
					rollingDynamite.SetRollTarget(breakableGround);
					rollingDynamite.SetTarget(breakableGround.transform);
				} else {
					rollingDynamite.RollToPlayer();
				}
			} else {
				bomb.SetTarget(target);
			}

			bomb.DoAction();
			Invoke("DoGrabBomb", throwTimeout);
			animationManager.PlayAnimationByName("Idle", false);
		}
	}

	public void OnBossDead() {
		animationManager.PlayAnimationByName("RealDeath", true);
		DispatchMessage("ShowBloodOnDie", null);
	}

	public void DoGrabBombDelayed() {
		Invoke("DoGrabBomb", 0.5f);
	}

	public void OnGround() {
		canBeHit = true;
		DoGrabBombDelayed();
    }

	protected override void OnActivated() { 
	}
	
	protected override void OnDeactivated() { 
	}
}
