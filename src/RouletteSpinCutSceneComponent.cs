/*
 * Plays a roulette round between the GameObjects in targets, with pausing disabled. Each turn
 * moves the gun to the current target; when the gun reports OnGunMovingDone, the bullet UI spins.
 * OnRotatingDone then rolls luck for a Player or RouletteBossEnemy target and fires a live or
 * blank shot. Turns cycle through targets until the boss is hit, which deactivates the component,
 * restores pausing and hides the gun and UI.
 */
using UnityEngine;

public class RouletteSpinCutSceneComponent : CutSceneComponent
{
	public GameObject[] targets;
	private int currentIndex = 0;
	public GameObject rotatingBulletUI;
	public RouletteGun rouletteGun;
	private SoundObject rouletteSpinSound;
	public float rouletteGunSpinTime = 2f;
	public float rotateAmount = 1080f;
	/// <summary>
	/// Decremented on each live hit on a Player target. At 0 or below the player really dies, yet
	/// the round is still restarted.
	/// </summary>
	public int amountOfTimesThatThePlayerCanBeHit = 3;
	
	// Use this for initialization
	void Start()
	{
		rouletteSpinSound = transform.Find("RouletteSpinSound").GetComponent<SoundObject>();
		rouletteGun.AddEventListener(gameObject);
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public override void OnActivated()
	{
		SceneUtils.FindObject<LuckyGameManager>().DisablePausing();
		rouletteGun.active = true;
		rouletteGun.MoveAndRotateTowards(targets[currentIndex].transform.position);
	}

	private void OnRotatingDone()
	{
		rotatingBulletUI.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 60.0f));
		LuckTypes luckFactor = LuckTypes.NONE;

		Player player = targets[currentIndex].GetComponent<Player>();
		var rouletteBoss = targets[currentIndex].GetComponent<RouletteBossEnemy>();
		if (player)
		{
			luckFactor = LuckUtil.AssertWhichLuckTypeWillBeApplied(player.GetLuck(), 1f, true);
		}
		else if (rouletteBoss)
		{
			// The last argument is false for the boss and true for the player.
			luckFactor = LuckUtil.AssertWhichLuckTypeWillBeApplied(rouletteBoss.GetLuck(), 1f, false);
		}

		if(luckFactor == LuckTypes.UNLUCKY)
		{
			rouletteGun.DoShoot();
			if (rouletteBoss)
			{
				rouletteBoss.OnDie();
				// The game ends only with the boss's death; every other outcome restarts it.
				Invoke("DeActivate", 1f);
			}
			if (player)
			{
				amountOfTimesThatThePlayerCanBeHit--;
				if (amountOfTimesThatThePlayerCanBeHit <= 0)
				{
					player.OnReallyDie();
				}
				Invoke("RestartRoulette", 1f);
			}
		}
		else
		{
			rouletteGun.DoShootBlank();
			Invoke("RestartRoulette", 1f);
		}
	}

	private void RestartRoulette()
	{
		rouletteGun.active = false;
		rotatingBulletUI.active = false;
		// With three targets, the index runs 0, 1, 2, then back to 0.
		if (currentIndex < targets.Length - 1)
		{
			currentIndex++;
		}
		else
		{
			currentIndex = 0;
		}
		// Calls OnActivated directly to start the next turn with the new target.
		OnActivated();
	}

	public override void OnDeActivated()
	{
		SceneUtils.FindObject<LuckyGameManager>().EnablePausing();
		rouletteGun.active = false;
		rotatingBulletUI.active = false;
		OnFinished();
	}


	public void OnGunMovingDone(RouletteGun rouletteGun)
	{
		rotatingBulletUI.active = true;
		iTween.RotateBy(rotatingBulletUI.gameObject,
			new ITweenBuilder().SetTime(rouletteGunSpinTime).SetAmount(new Vector3(0f, 0f, rotateAmount))
				.SetOnComplete("OnRotatingDone").SetOnCompleteTarget(gameObject).Build());
		rouletteSpinSound.Play(true);
	}
}
