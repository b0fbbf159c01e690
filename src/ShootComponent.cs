using UnityEngine;

/// <summary>
/// Shoots the Gun in its children until the drum is empty, then asks its listeners to reload with
/// "OnRequestReload". A shot dispatches "OnShot" with the bullet already counted off, so after the
/// last one GetBulletsLeft gives 0; shootTimeout later the state is NORMAL again and
/// "OnStopShooingAnimation" goes out. Reload puts the bullets back one at a time, reloadTime apart,
/// each with "OnReloadBullet", and ends in OnReloadDone.
/// It must not sit on a listening object: its own OnShot would get the "OnShot" message too.
/// </summary>
public class ShootComponent : DispatchBehaviour
{
	public enum ShootState
	{
		NORMAL,
		SHOOTING,
		RELOADING,
		WHEELSPINNING,
		DISABLED
	}

	public int maxBullets = 6;
	public float shootTimeout = 0.3f;
	public float reloadTime = 0.2f;

	public SoundObject onShootSound;
	public SoundObject onReloadDoneSound;

	protected Gun gun;
	protected int bulletsLeft;
	protected ShootState shootState = ShootState.NORMAL;

	protected virtual void Awake()
	{
		gun = GetComponentInChildren<Gun>();
		bulletsLeft = maxBullets;
	}

	/// <summary>
	/// Only shoots in the NORMAL state; with an empty drum it asks for a reload instead.
	/// </summary>
	public void DoShoot()
	{
		if (shootState == ShootState.NORMAL)
		{
			if (bulletsLeft > 0)
			{
				bulletsLeft--;
				shootState = ShootState.SHOOTING;
				FireBullet();
				onShootSound.Play(true);
				DispatchMessage("OnShot");
				OnShot();
			}
			else
			{
				DispatchMessage("OnRequestReload");
			}
		}
	}

	protected virtual void FireBullet()
	{
		gun.Shoot();
	}

	protected virtual void OnShot()
	{
		Invoke("ResetShooting", shootTimeout);
	}

	protected void ResetShooting()
	{
		ResetState();
		DispatchMessage("OnStopShooingAnimation");
	}

	public void ResetState()
	{
		shootState = ShootState.NORMAL;
	}

	/// <summary>
	/// Starts a reload only in the NORMAL state and with a bullet missing.
	/// </summary>
	public void Reload()
	{
		if (shootState == ShootState.NORMAL && bulletsLeft < maxBullets)
		{
			StartReload();
		}
	}

	protected virtual void StartReload()
	{
		shootState = ShootState.RELOADING;
		Invoke("ReloadBullet", reloadTime);
	}

	protected virtual void ReloadBullet()
	{
		bulletsLeft++;
		DispatchMessage("OnReloadBullet");
		if (bulletsLeft < maxBullets)
		{
			Invoke("ReloadBullet", reloadTime);
		}
		else
		{
			OnReloadDone();
		}
	}

	public virtual void OnReloadDone()
	{
		onReloadDoneSound.Play(true);
		ResetShooting();
	}

	public int GetBulletsLeft()
	{
		return bulletsLeft;
	}
}
