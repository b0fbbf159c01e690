/*
 * Tracks the one special item the player holds (none, shield, dynamite or shotgun), shows its HUD
 * display and uses it. A pickup is accepted only when nothing is held, and the picked-up object is
 * then destroyed. The Enable methods set an item directly without that check. Using the shield or
 * the shotgun clears the held item, but ThrowDynamite does not.
 */
using UnityEngine;

public class SpecialItemComponent : MonoBehaviour {

	public Shield shieldPrefab;
	public Dynamite dynamitePrefab;
	private ShotGun shotGun;
	public ShotGunDrop shotGunPrefab;
	public SpriteRenderer shotGunSprite;

	public float shootShotGunTimeout = 0.5f;

	private SoundObject onPickupSound;

	private Transform shieldPosition;

	private DuckComponent duckComponent;

	private CharacterControl characterControl;

	private SpecialItemTypes currentSpecialItem;

	private ShotGunDrop shotGunDropped;

	void Start () {
		
	}
	
	void Update () {
		
	}

	public void Awake () {
		this.duckComponent = this.GetComponent<DuckComponent>();
		// The pickup sound and shotgun children are optional, so each is looked up only if
		// present; the shield position is not checked.
		if (this.transform.Find ("Sounds/OnPickupSound")) {
			this.onPickupSound = this.transform.Find ("Sounds/OnPickupSound").GetComponent<SoundObject>();
		}
		this.characterControl = this.GetComponent<CharacterControl>();
		if (this.transform.Find ("BodyContainer/ShotGun")) {
			this.shotGun = this.transform.Find ("BodyContainer/ShotGun").GetComponent<ShotGun>();
		}
		this.shieldPosition = this.transform.Find("BodyContainer/ShieldPosition");
	}

	/// <summary>
	/// Acts only while the shotgun is held, so hiding or showing the sprite never reveals a gun the
	/// player lacks.
	/// </summary>
	public void HideShotGun () {
		if (this.currentSpecialItem == SpecialItemTypes.SHOTGUN) {
			this.shotGunSprite.enabled = false;	
		}
	}

	public void ShowShotGun () {
		if (this.currentSpecialItem == SpecialItemTypes.SHOTGUN) {
			this.shotGunSprite.enabled = true;
		}
	}

	/// <summary>
	/// Subscribes this object to the shotgun's events before firing and hides the held sprite; the
	/// shot origin comes from the DuckComponent.
	/// </summary>
	public void ShootShotGun () {
		this.shotGun.AddEventListener(this.gameObject);
		this.shotGunSprite.enabled= false;
		this.shotGun.SetShootTransform(this.duckComponent.GetShotGunShootTransform());
		this.shotGun.DoAction(this.gameObject);
	}

	/// <summary>
	/// Spawns the shield at the cached shield position, lets it act for this object, hides the HUD
	/// icon and clears the held item.
	/// </summary>
	public void UseShield () {
		Shield shield = Instantiate(this.shieldPrefab, this.shieldPosition.position, Quaternion.identity) as Shield;
		shield.DoAction(this.gameObject);
		SceneUtils.FindObject<ShieldDisplay>().Hide();
		this.ResetCurrentThrowItemType();
	}

	/// <summary>
	/// The throw direction is the x of the throw transform's right vector, for example -1 when it
	/// faces left.
	/// </summary>
	public void ThrowDynamite () {
		Dynamite dynamite = Instantiate(this.dynamitePrefab, this.duckComponent.GetDynamiteThrowTransform().position, Quaternion.identity) as Dynamite;
		dynamite.Start();
		dynamite.SetDirectionX(this.duckComponent.GetDynamiteThrowTransform().right.x);
		dynamite.AddEventListener(this.gameObject);
		dynamite.DoAction(this.gameObject);
		SceneUtils.FindObject<DynamiteDisplay>().Hide();
	}

	public void OnSpecialItemUsed () {
		this.characterControl.OnSpecialItemUsed();
	}

	public void ShowShotGunSprite () {
		if (this.shotGun.HasUsesLeft()) {
			this.shotGunSprite.enabled = true;
		}
	}

	/// <summary>
	/// When the shotgun is used up, this clears the held item and spawns a ShotGunDrop at the
	/// player. Collisions with the drop are turned off 0.5 seconds later.
	/// </summary>
	public void OnShotGunDone () {
		this.shotGunSprite.enabled = false;
		SceneUtils.FindObject<ShotGunDisplay>().Hide();
		this.ResetCurrentThrowItemType();
		shotGunDropped = Instantiate(this.shotGunPrefab, this.transform.position, Quaternion.identity) as ShotGunDrop;
		shotGunDropped.OnDrop();
		Invoke("IgnoreCollisionWithShotGun", 0.5f);
		this.characterControl.OnSpecialItemUsed();
	}

	/// <summary>
	/// Uses the most recently dropped shotgun and makes both the player's body and feet colliders
	/// ignore every collider on it.
	/// </summary>
	private void IgnoreCollisionWithShotGun () {
		foreach (Collider shotGunCollider in shotGunDropped.GetComponents<Collider>()) {
			PhysicsUtils.IgnoreCollisionBetween(this.GetComponent<Player>().collider, shotGunCollider);
			PhysicsUtils.IgnoreCollisionBetween(this.GetComponent<Player>().GetFeetCollider(), shotGunCollider);
		}
	}

	public void OnShieldPickedUp (GameObject shieldGameObject) {
		if (this.currentSpecialItem == SpecialItemTypes.NONE) {
			SceneUtils.FindObject<ShieldDisplay>().Show();
			if (this.onPickupSound) {
				this.onPickupSound.Play(true);
			}
			this.currentSpecialItem = SpecialItemTypes.SHIELD;
			Destroy(shieldGameObject);
		}
	}

	public void OnDynamitePickedUp (GameObject dynamiteGameObject) {
		if (this.currentSpecialItem == SpecialItemTypes.NONE) {
			SceneUtils.FindObject<DynamiteDisplay>().Show();
			if (this.onPickupSound) {
				this.onPickupSound.Play(true);
			}
			this.currentSpecialItem = SpecialItemTypes.DYNAMITE;
			Destroy(dynamiteGameObject);
		}
	}

	public void OnShotGunPickedUp (GameObject shotGunGameObject) {
		if (this.currentSpecialItem == SpecialItemTypes.NONE) {
			SceneUtils.FindObject<ShotGunDisplay>().Show();
			if (this.onPickupSound) {
				this.onPickupSound.Play(true);
			}
			this.shotGun.Reset();
			this.currentSpecialItem = SpecialItemTypes.SHOTGUN;
			this.shotGunSprite.enabled = true;
			Destroy(shotGunGameObject);
		}
	}

	public SpecialItemTypes GetCurrentSpecialItemType () {
		return this.currentSpecialItem;
	}

	public void EnableShield () {
		this.currentSpecialItem = SpecialItemTypes.SHIELD;
		SceneUtils.FindObject<ShieldDisplay>().Show();
	}

	public void EnableDynamite () {
		this.currentSpecialItem = SpecialItemTypes.DYNAMITE;
		SceneUtils.FindObject<DynamiteDisplay>().Show();
	}

	/// <summary>
	/// Unlike OnShotGunPickedUp, this does not reset the shotgun or play a sound, and it replaces
	/// any item already held.
	/// </summary>
	public void EnableShotGun () {
		this.currentSpecialItem = SpecialItemTypes.SHOTGUN;
		SceneUtils.FindObject<ShotGunDisplay>().Show();
		this.shotGunSprite.enabled = true;
	}

	public void ResetCurrentThrowItemType () {
		this.currentSpecialItem = SpecialItemTypes.NONE;
	}
}
