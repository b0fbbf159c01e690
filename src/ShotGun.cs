using UnityEngine;

/// <summary>
/// Special shotgun with a set number of uses; reports OnShotGunDone when they run out.
/// </summary>
public class ShotGun : SpecialItem {

	//Settings
	public BulletGroup shotGunBulletGroup;
	public int amountOfUsesLeft = 2;
	public float vibrateStrength = 0.8f;
	public float vibrateTime = 0.4f;
	public float cameraShakeAmount = 2;
	public float startRotation = -45;
	public float firePower = 2;
	public float rotationIncrease = 10;
	

	//Components
	private Transform shootTransform;
	
	private int originalAmountOfUses;

	private SoundObject shotGunSound;
	
	//Base functions
	private void Start () {
		shotGunSound = transform.Find("ShootSound").GetComponent<SoundObject>();
		originalAmountOfUses = amountOfUsesLeft;
	}

	private void Update () {

	}
	
	//Functions
	public override void DoAction (GameObject sourceGameObject = null) {

		//Instantiate the bulletgroup, parent it to the shootTransform and then un-parent it
		BulletGroup bulletGroup = (BulletGroup)GameObject.Instantiate(shotGunBulletGroup, shootTransform.position, transform.rotation);

		// Parenting and zeroing the local position puts the group exactly on the muzzle, and
		// unparenting keeps it from following the gun.
		bulletGroup.transform.parent = shootTransform;
		bulletGroup.transform.localPosition = Vector3.zero;
		bulletGroup.transform.parent = null;
		
		//Shoot the bullets
		bulletGroup.FireBullets(firePower);
		
		//Decrement the bullets left
		amountOfUsesLeft --;
		
		//Update the bullets display.
		SceneUtils.FindObject<ShotGunDisplay>().OnBulletShot(amountOfUsesLeft);
		
		//Shake the camera
		SceneUtils.FindObject<CameraShaker>().ShakeCamera(new Vector2(cameraShakeAmount, cameraShakeAmount), true);


		GetComponent<BulletShellSpawner>().AddBulletShell(false);
		GetComponent<BulletShellSpawner>().SpawnBulletShells();
		
		//shoot sound
		shotGunSound.Play(true);

		//Gun flash
		shootTransform.Find("GunFlash").GetComponent<Animation2D>().Show();
		shootTransform.Find("GunFlash").GetComponent<Animation2D>().Play(true, false, false);
		
		//bullet vibrate
		SceneUtils.FindObject<ControllerRumbleComponent>().DoVibrate(vibrateTime, vibrateStrength);
		
		//When there're no bullets left
		if(amountOfUsesLeft > 0){
			OnSpecialItemUsed();
		}
		else {
			DispatchMessage("OnShotGunDone", this);
		}
	}

	/// <summary>
	/// Restores the uses counted in Start.
	/// </summary>
	public void Reset () {
		amountOfUsesLeft = originalAmountOfUses;
	}

	//Getters & Setters
	public void SetShootTransform (Transform shootTransform) {
		this.shootTransform = shootTransform;
	}



	public bool HasUsesLeft () {
		return amountOfUsesLeft > 0;
	}
}
