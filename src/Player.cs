/*
 * Holds the player's run state: cash, lives, gold bars, damage cooldown and death. It reacts to
 * hits, pickups, luck changes and smoke by playing sounds and effects and dispatching messages to
 * listeners. Awake looks up child components and named child transforms, and registers this object
 * as a listener on the body control and the luck component. Hits go through OnHit, which locks out
 * further damage for damageTimeout seconds. Death goes through OnDie, which guards against running
 * twice, then OnReallyDie, which disables physics, hides the body, takes a life and schedules
 * either a level reload or the game-over screen after 2 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : DispatchBehaviour
{
	//Player
	public float damageTimeout = 0.5f;


	//Components 
	//private
	private int cash;
	private int cashAtStartOfLevel;
	//protected
	protected CashOutput cashOutput;
	protected LuckComponent luckComponent;
	protected SoundObject onDeathSound;
	protected SoundObject onHitSound;
	protected SoundObject onLuckSound;
	protected SoundObject onUnLuckSound;
	protected SoundObject onPickupSound;
	protected SoundObject specialOnPickupSound;
	protected SoundObject onRollSound;

	protected bool isDead;

	protected List<Blink2D> blinkSprites;

	protected BloodSpawner bloodSpawner;



	//Private
	private int livesLeft = GameSettings.MAX_LIVES;

	private BodyControl bodyControl;
	private DuckComponent duckComponent;
	private AnimationManager2D animationManager;
	private BloodSplats bloodSplats;
	private Transform armContainer;
	private Transform shoulder;
	private Hat hat;
	private Gun gun;
	private int goldbarsCollected;



	//State
	protected bool canBeDamaged = true;



	//Base functions
	public virtual void Awake () {
		animationManager = GetComponentInChildren<AnimationManager2D>();
		bloodSpawner = GetComponentInChildren<BloodSpawner>();
		bloodSplats = GetComponentInChildren<BloodSplats>();
		duckComponent = GetComponent<DuckComponent>();
		shoulder = transform.Find("Shoulder");

		bodyControl = GetComponentInChildren<BodyControl>();
		bodyControl.AddEventListener(gameObject);

		blinkSprites = new List<Blink2D>(GetComponentsInChildren<Blink2D>());

		luckComponent = GetComponentInChildren<LuckComponent>();
		luckComponent.AddEventListener(gameObject);

		onDeathSound = transform.Find("Sounds/OnDeathSound").GetComponent<SoundObject>();
		onHitSound = transform.Find("Sounds/OnHitSound").GetComponent<SoundObject>();
		onLuckSound = transform.Find("Sounds/OnLuckSound").GetComponent<SoundObject>();
		onUnLuckSound = transform.Find("Sounds/OnUnLuckSound").GetComponent<SoundObject>();
		onPickupSound = transform.Find("Sounds/OnPickupSound").GetComponent<SoundObject>();
		specialOnPickupSound = transform.Find("Sounds/SpecialOnPickupSound").GetComponent<SoundObject>();
		onRollSound = transform.Find("Sounds/OnRollSound").GetComponent<SoundObject>();

		flyPositions = transform.Find("FlyPositions").GetComponentsInChildren<FlyPosition>();

		cashOutput = SceneUtils.FindObject<CashOutput>();

		hat = transform.Find("HatSprite").GetComponent<Hat>();

		onDieSlomo = transform.Find("Slomos/OnDieSlomo").GetComponent<SlomoComponent>();
		
		gun = GetComponentInChildren<Gun>();
	}
	
	private void FixedUpdate () {
	}

	public void SetGoldBarsCollected (int goldbarsCollected) {
		this.goldbarsCollected = goldbarsCollected;
	}


	public void IncrementGoldBarsCollected (int amount = 1) {
		goldbarsCollected += amount;
		PlaySpecialOnPickupSound();
		DispatchMessage("OnGoldBarCollected", goldbarsCollected);
	}
	
	public void OnHit (float onHitPositionY, int damage = 1) {
		// The first accepted hit clears canBeDamaged, and ResetCanBeDamaged restores it through
		// Invoke. Hits arriving within damageTimeout (0.5 s by default) are therefore ignored
		// entirely and cost no luck.
		if(canBeDamaged) {
			canBeDamaged = false;

			// The damage amount is only forwarded in this message; luck drops by one per accepted
			// hit whatever the damage.
			DispatchMessage("OnPlayerHit", damage);
			bloodSpawner.SpawnBlood();
			onHitSound.Play(true);
			bloodSplats.PlayBloodSplatAt(onHitPositionY);
			GetComponent<ControllerRumbleComponent>().DoVibrate();

			blinkSprites.ForEach((Blink2D blinkSprite) => {
				blinkSprite.Blink(1);
			});
			
			luckComponent.DecrementLuck();
			
			Invoke("ResetCanBeDamaged", damageTimeout);
		}
	}

	private void ResetCanBeDamaged () {
		canBeDamaged = true;
	}
	
	public void OnDie() {
		//Cancel the respawn of the player.
		CancelInvoke("OnRespawnPlayer");

		// A scene without the duck companion (the town, whose ducks are village ducks, where the player can
		// die at roulette) has no DuckActionManager.
		DuckActionManager duckActionManager = SceneUtils.FindObject<DuckActionManager>();
		if(duckActionManager) {
			duckActionManager.OnRolling();
		}

		// isDead is set before OnReallyDie runs. A second OnDie call still cancels the respawn and
		// notifies the duck action manager, but skips the death handling.
		if(!isDead) {
			goldbarsCollected = 0;
			isDead = true;
			GetComponent<PlayerInputComponent>().enabled = false;
			DispatchMessage("OnBeforeEnemyDies", null);

			OnReallyDie();
		}
	}
	
	public void OnCollisionStay (Collision coll) {}
	
	public virtual void OnReallyDie () {

		goldbarsCollected = 0;
		//Show death screen etc.
		collider.isTrigger = true;
		
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;

		SoundUtils.MuteAll(SoundType.BG);
		onDeathSound.Play(true);

		if(GetCharacterControl()){
			GetCharacterControl().OnDeath();
		}
		

		// With one life left, livesLeft drops to 0, HasLivesLeft returns false and the game-over
		// branch runs instead of the reload.
		livesLeft --;

		if(hat){
			hat.OnDied();
		}

		// Deactivates only the BodyContainer child, hiding the body while this object itself stays
		// active.
		transform.Find("BodyContainer").active = false;

		
		SceneUtils.FindObject<GameOverScreen>().SetCheckPointReached();

		DispatchMessage("SavePlayerGameDataWhenPlayerDied", null);

		onDieSlomo.DoSlomo(true);
		// ResetGame reloads the level without the loading scene. ShowGameOverScreenDelayed only
		// dispatches a message, so its listeners decide what is shown.
		if(HasLivesLeft()){
			Invoke ("ResetGame", 2);
		}

		else {
			DispatchMessage("OnGameOver", null);
			Invoke ("ShowGameOverScreenDelayed", 2);
		}
	}

	private void ShowGameOverScreenDelayed () {
		DispatchMessage("ShowGameOverScreen", null);
	}

	private void ResetGame () {
		Loader.IS_USING_LOADER = false;
		Loader.ReloadLevelWithoutLoadingScene();
	}
	
	public void OnHitBySmoke (float newRecoilAngle, float smokeTimeout) {

		gun.SetSpecialRecoil(newRecoilAngle);
		GetCharacterControl().OnInSmoke();

		// Cancelling first makes repeated smoke hits restart the timeout rather than stack, so the
		// special recoil ends smokeTimeout seconds after the latest hit.
		CancelInvoke("OnSmokeGone");
		Invoke("OnSmokeGone", smokeTimeout);
	}
	
	public void OnSmokeGone () {
		gun.OnSpecialRecoilDone();
		GetCharacterControl().OnSmokeGone();
	}
	
	public void OnLuckApplied (LuckObject luckObject) {

		// Stopping the opposite sound first keeps the luck and unluck sounds from overlapping.
		onUnLuckSound.Stop();
		onLuckSound.Play(true);
	}
	
	public void OnUnLuckApplied (LuckObject luckObject) {

		onLuckSound.Stop();
		onUnLuckSound.Play(true);
	}
	
	public void PickupLife (GameObject lifeDropObject) {
		IncrementLives();
		
		GameObject.Destroy(lifeDropObject);

		PlaySpecialOnPickupSound();
	}

	public void PickupHeart (HeartDrop heartDrop) {
		DispatchMessage("OnHeartPickedUp", heartDrop);
	}

	public void PlayOnPickupSound () {
		onPickupSound.Play(true);
	}

	public void PlaySpecialOnPickupSound () {
		specialOnPickupSound.Play(true);
	}

	public void OnLuckIncremented (int newLuck) {
		PlayOnPickupSound();
	}

	public void DoRoll () {
		GetCharacterControl().DoRoll(onRollSound);
	}

	public void PickupLuck (LuckyPickup luckyPickup) {
		luckComponent.ListenToLuckyPickup(luckyPickup);
		luckyPickup.SetMoveTarget(GetCharacterControl().GetRightArmTransform());

		luckyPickup.DoMoveToArm();

	}
	

	
	public void PickupLoot (MoneyDrop money) {
		PlayOnPickupSound();

		money.OnPickedUp();
		
		// Each money drop adds exactly one to cash.
		cash ++;

		if(cashOutput) {
			cashOutput.SetCashAmount(cash);
		}
	}

	public int GetCash () {
		return cash;
	}
	
	public void SetCash (int newCashAmount) {

		// Zero and negative amounts clamp to 0, so DecrementCash(5) with cash 3 gives 0 rather
		// than -2.
		if(newCashAmount > 0) {
			cash = newCashAmount;
		}
		else {
			cash = 0;
		}

		// Looked up again here if the reference from Awake is empty.
		if(!cashOutput){
			cashOutput = SceneUtils.FindObject<CashOutput>();
		}

		cashOutput.SetCashAmount(cash);
	}
	
	public void OnNotEnoughMoney () {
		cashOutput.OnNotEnoughMoney();
	}
	
	public void DecrementCash (int decrementAmount) {
		SetCash(cash - decrementAmount);
	}

	protected FlyPosition[] flyPositions;
	
	public FlyPosition GetRandomFlyPosition () {
		// With int arguments, Random.Range excludes the upper bound, so any index from 0 to Length
		// - 1 can be picked.
		return flyPositions[UnityEngine.Random.Range(0, flyPositions.Length)];
	}

	public Transform GetShoulder () {
		return shoulder;
	}

	public Vector3 GetFlyFollowPoint () {
		return transform.Find("FollowFlyPoint").position;
	}

	public CharacterControl GetCharacterControl () {
		return GetComponent<CharacterControl>();
	}


	private void IncrementLives() {
		LivesContainer livesContainer = SceneUtils.FindObject<LivesContainer>();

		// The display receives the count before the increment and then the pickup event. For
		// example, it gets 2, then the pickup, while livesLeft becomes 3.
		if(livesContainer) livesContainer.SetLives(livesLeft);


		livesLeft ++;

		if(livesContainer)livesContainer.OnLifePickedUp();
	}

	public void SetLivesLeft (int livesLeft) {
		this.livesLeft = livesLeft;
		
		LivesContainer livesContainer = SceneUtils.FindObject<LivesContainer>();
		
		if(livesContainer) livesContainer.SetLives(livesLeft);
	}
	
	//Getters & Setters
	public int GetGoldBarsCollected () {
		return goldbarsCollected;
	}
	
	public int GetLivesLeft () {
		return livesLeft;
	}
	
	public bool HasLivesLeft () {
		return livesLeft > 0;
	}
	
	public int GetLuck () {
		return luckComponent.GetLuck();
	}

	public bool IsDead () {
		return isDead;
	}

	public Collider GetFeetCollider () {
		return transform.Find("FeetCollider").collider;
	}

	public Transform GetDropPoint () {
		return transform.Find("DalveDexDropPoint");
	}

	public Gun GetGun () {
		return gun;
	}

	public int GetCashAtStartOfLevel () {
		return cashAtStartOfLevel;
	}

	public void SetCashAtStartOfLevel (int cashAtStartOfLevel) {
		this.cashAtStartOfLevel = cashAtStartOfLevel;
	}
	
	//Slomo
	protected SlomoComponent onEnemyHitSlomo;
	protected SlomoComponent onDieSlomo;
	
	
}
