/*
 * Shows the revolver drum and keeps it in step with the player's shooting. It registers with
 * PlayerShootComponent, and that component calls the UpdateUI and reload methods. bulletIndex
 * starts at the last slot and counts down on each shot. Each reloaded bullet counts it back up.
 * bulletShellsAvailable counts the spent shells, which are emptied at the start of a reload.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletDisplay : DispatchBehaviour
{
	public List<UIBullet> bullets;
	private int bulletIndex;
	private Transform bulletHolder;
	private TextMesh reloadText;
	private int bulletShellsAvailable;
	
	void Awake () {
		bulletIndex=bullets.Count-1;
		reloadText = transform.Find("Reload").GetComponent<TextMesh>();
		reloadText.active=false;
		bulletHolder=transform.Find("UI-revolver");
		SceneUtils.FindObject<PlayerShootComponent>().AddEventListener(gameObject);
	}
	
	// Use this for initialization
	public  void Start ()
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
		
	}
	
	public void UpdateUIOnReload()
	{
		reloadText.active=true;
	}
	
	public void UpdateUIOnReloadDone(int bulletsLeft)
	{
		// Spins the drum a full turn. When the spin completes, iTween passes bulletsLeft to
		// CorrectRotationOfBulletHolder, which turns the drum to its resting angle.
		iTween.RotateBy(bulletHolder.gameObject, iTween.Hash("name","UpdateUIOnReloadDone","z",360,"time",0.25f, "easetype","linear","oncompletetarget",gameObject,"oncomplete","CorrectRotationOfBulletHolder","oncompleteparams",bulletsLeft));
	}
	
	private void CorrectRotationOfBulletHolder(int bulletsLeft)
	{
		iTween.RotateTo(bulletHolder.gameObject, iTween.Hash("name","UpdateUIOnReloadDone","z",CalculateRotationBasedOnBulletsLeft(bulletsLeft) ,"time",0.1f, "easetype","linear"));
	}
	
	public void OnReloadedBullet(bool isLuckyBullet)
	{
		reloadText.active=false;
		// Increments before writing so the slot above the last live bullet is refilled.
		bulletIndex++;
		if(isLuckyBullet)
		{
			bullets[bulletIndex].MakeGold();
		}
		else
		{
			bullets[bulletIndex].MakeNormal();
		}
	}
	
	public void OnStartReload()
	{
		// Empties the bulletShellsAvailable slots counting down from index 5. With two shells,
		// slots 5 and 4 are emptied.
		for(int i=5; i>(5-bulletShellsAvailable); i--)
		{
			bullets[i].MakeEmpty();
		}
		bulletShellsAvailable=0;
	}
	
	public void UpdateUIOnShot(int bulletsLeft)
	{
		iTween.RotateTo(bulletHolder.gameObject, iTween.Hash("name","UpdateUIOnShot","z",CalculateRotationBasedOnBulletsLeft(bulletsLeft),"time",0.1f, "easetype","linear"));
		bullets[bulletIndex].OnPrepareBulletShell();
		bulletShellsAvailable++;
		bulletIndex--;
	}
	
	private float CalculateRotationBasedOnBulletsLeft(int bulletsLeft)
	{
		// Six bullets left gives 360-300=60 degrees and one bullet left gives 360, so each bullet
		// is one 60-degree step.
		float newRotationZ = 360 - (60 * (bulletsLeft-1));
		return newRotationZ;
	}
}
