/*
 * Runs a roulette game at a village object. When the player may act, a Play prompt appears;
 * DoAction freezes the player, turns this object toward them and starts the round. Each turn loads
 * a bullet into the chamber display, fades it and spins the display. The game then waits for the
 * player's Shoot press or fires at once for another character. A luck roll decides the shot, and a
 * blank passes the gun to the next entry of characterControls. Every step is chained through
 * Invoke or the iTween completion callback.
 */
using UnityEngine;

public class RouletteComponent : VillageActionObject
{
	public CharacterControl[] characterControls;
	public BulletDisplay fakeBulletDisplay;
	private SoundObject rouletteSpinSound;
	private SoundObject shootSound;
	private SoundObject blankShootSound;
	/// <summary>
	/// Bullets shown in the chamber, and the index of the next one to light in
	/// fakeBulletDisplay.bullets.
	/// </summary>
	private int bulletsIntoChamber = 0;
	/// <summary>
	/// Index into characterControls of the character holding the gun; it wraps to 0 after the last
	/// entry.
	/// </summary>
	private int currentCharacterIndex = 0;
	private Player player;
	private BloodSpawner specialBloodSpawner;
	/// <summary>
	/// Set only while a Shoot press from the player is awaited. It is cleared on the press, so one
	/// press fires only once.
	/// </summary>
	private bool playerCanShoot;
	public float rouletteGunSpinTime = 2f;
	public float rotateAmount = 1080f;

	// Use this for initialization
	void Start()
	{
		player = SceneUtils.FindObject<Player>();
		rouletteSpinSound = transform.Find("Sounds/ChamberSpinSound").GetComponent<SoundObject>();
		shootSound = transform.Find("Sounds/ShootSound").GetComponent<SoundObject>();
		blankShootSound = transform.Find("Sounds/BlankBulletSound").GetComponent<SoundObject>();
		specialBloodSpawner = GetComponentInChildren<BloodSpawner>();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (playerCanShoot && Input.GetButtonDown("Shoot"))
		{
			playerCanShoot = false;
			SceneUtils.FindObject<PressActionDisplay>().Hide();
			OnShoot();
		}
	}

	protected override void OnCanDoAction(PlayerVilageObjectActionComponent playerVillageObjectActionComponent)
	{
		base.OnCanDoAction(playerVillageObjectActionComponent);
		player.GetComponent<PlayerInputComponent>().SetInTown(true);
		player.GetComponent<CharacterControl>().CancelKnifeThrowing();
		SceneUtils.FindObject<PressActionDisplay>().Show("Play", false);
	}
	
	public override void DoAction()
	{
		player.GetComponent<PlayerInputComponent>().enabled = false;
		player.GetComponent<CharacterControl>().StandStill();
		player.GetComponent<CharacterControl>().DisableAnimationSwitching();
		// Turns this object to face the player, using the horizontal direction between the two
		// positions.
		GetComponent<AITurnComponent>().Turn(MathUtils.GetHorizontalDirection(player.transform.position, transform.position));
		SceneUtils.FindObject<PressActionDisplay>().Hide();
		LoadBulletIntoChamber();
	}

	protected override void OnCannotDoAction(PlayerVilageObjectActionComponent playerVillageObjectActionComponent)
	{
		base.OnCannotDoAction(playerVillageObjectActionComponent);
		player.GetComponent<PlayerInputComponent>().SetInTown(false);
	}

	private void LoadBulletIntoChamber()
	{
		fakeBulletDisplay.active = true;
		characterControls[currentCharacterIndex].GetAnimationManager().PlayAnimationByName("Standing-Reloading", false, false);
		Invoke("OnBulletLoaded", 0.2f);
	}

	private void OnBulletLoaded()
	{
		// bulletsIntoChamber is read before it is incremented, so the first load lights
		// bullets[0]. The fade then brightens every lit bullet, not only the new one.
		fakeBulletDisplay.bullets[bulletsIntoChamber].active = true;
		foreach (UIBullet bullet in fakeBulletDisplay.bullets)
		{
			if (bullet.active)
			{
				bullet.GetComponent<Fading2D>().FadeInto(Color.white, 60f, FadeType.DEFAULT);
			}
		}

		bulletsIntoChamber++;
		Invoke("FadeOutBulletAndSpinChamber", 0.5f);
	}

	private void FadeOutBulletAndSpinChamber()
	{
		characterControls[currentCharacterIndex].GetAnimationManager().PlayAnimationByName("Standing-GunToHead", false, false);
		foreach (UIBullet bullet in fakeBulletDisplay.bullets)
		{
			if (bullet.active)
			{
				bullet.GetComponent<Fading2D>().FadeInto(Color.clear, 60f, FadeType.DEFAULT);
			}
		}
		// Spins the display by rotateAmount degrees about z over rouletteGunSpinTime seconds. With
		// the defaults that is 1080 degrees, or three full turns, in 2 seconds. iTween then calls
		// OnRotatingDone on this object.
		iTween.RotateBy(fakeBulletDisplay.gameObject,
			new ITweenBuilder().SetTime(rouletteGunSpinTime).SetAmount(new Vector3(0f, 0f, rotateAmount))
				.SetOnComplete("OnRotatingDone").SetOnCompleteTarget(gameObject).Build());
		rouletteSpinSound.Play(true);
	}

	private void OnRotatingDone()
	{
		// Resets the display's rotation so the next spin starts from zero.
		fakeBulletDisplay.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));

		// On the player's turn, the game waits for Shoot in Update; any other character fires at
		// once.
		if (characterControls[currentCharacterIndex].GetComponent<Player>())
		{
			SceneUtils.FindObject<PressActionDisplay>().Show("Shoot!", false);
			playerCanShoot = true;
		}
		else
		{
			OnShoot();
		}
	}
	
	private void OnShoot()
	{
		LuckTypes luckFactor = LuckTypes.NONE;
		// The roll always uses the player's luck, even on another character's turn. An unlucky
		// roll kills the player on their own turn and spares the other character on theirs. Any
		// other result spares the player and kills the other character.
		luckFactor = LuckUtil.AssertWhichLuckTypeWillBeApplied(player.GetLuck(), 1f, true);

		if(luckFactor == LuckTypes.UNLUCKY)
		{
			if (characterControls[currentCharacterIndex].GetComponent<Player>())
			{
				KillPlayer();
			}
			else
			{
				NoOneDies();
			}
		}
		else
		{
			if (characterControls[currentCharacterIndex].GetComponent<Player>())
			{
				NoOneDies();
			}
			else
			{
				KillRussian();
			}
		}
	}

	//no one died, make clicking sound-> continue 
	private void NoOneDies()
	{
		blankShootSound.Play(true);
		Invoke("ContinueRoulette", 0.5f);
	}

	private void KillPlayer()
	{
		shootSound.Play(true);
		
		// The blood spawner is moved to the player first; KillRussian spawns at wherever it
		// already is.
		specialBloodSpawner.transform.position = player.transform.position;
		specialBloodSpawner.SpawnBlood();
		
		player.OnDie();
	}

	private void KillRussian()
	{
		shootSound.Play(true);
		
		// Ends the game: the object can no longer be reached, town input mode is left, and the
		// player gets animation switching and input back.
		collider.enabled = false;
		OnCannotDoAction(player.GetComponent<PlayerVilageObjectActionComponent>());
		player.GetCharacterControl().EnableAnimationSwitching();
		player.GetComponent<PlayerInputComponent>().enabled = true;
		fakeBulletDisplay.active = false;

		specialBloodSpawner.SpawnBlood();

		GetComponent<RouletteRussian>().OnDie();
	}

	private void ContinueRoulette()
	{
		// Reverses the current holder's gun-to-head animation before the turn passes on.
		characterControls[currentCharacterIndex].GetAnimationManager().PlayAnimationByNameReversed("Standing-GunToHead");
		currentCharacterIndex++;
		if (currentCharacterIndex >= characterControls.Length)
		{
			currentCharacterIndex = 0;
		}
		// A bullet is added only when the turn returns to index 0 and fewer than 5 are loaded.
		// With two characters, each pair of blanks raises the count 1, 2, 3, 4, 5; after that,
		// turns only respin.
		if (currentCharacterIndex == 0 && bulletsIntoChamber < 5)
		{
			Invoke("LoadBulletIntoChamber", 1f);
		}
		else
		{
			Invoke("FadeOutBulletAndSpinChamber", 1f);
		}
	}
}
