using UnityEngine;

/// <summary>
/// The player's revolver. Each bullet put back is rolled on the player's luck, and a lucky one is
/// fired as a lucky bullet. Keeps the drum display (BulletDisplay) in step: UpdateUIOnShot and
/// AddBulletShell on a shot, UpdateUIOnReload when the drum runs empty, OnStartReload and
/// SpawnBulletShells when a reload starts, OnReloadedBullet for each bullet and
/// UpdateUIOnReloadDone at the end.
/// </summary>
public class PlayerShootComponent : ShootComponent
{
	/// <summary>
	/// Which drum slots hold a lucky bullet; slot bulletsLeft is the next to be fired after the
	/// count-off.
	/// </summary>
	private bool[] luckyBullets;

	protected override void Awake()
	{
		base.Awake();
		luckyBullets = new bool[maxBullets];
	}

	protected override void FireBullet()
	{
		Bullet bullet = gun.Shoot();
		if (luckyBullets[bulletsLeft])
		{
			bullet.MakeLucky();
		}
	}

	protected override void OnShot()
	{
		base.OnShot();
		DispatchMessage("UpdateUIOnShot", bulletsLeft);
		DispatchMessage("AddBulletShell", luckyBullets[bulletsLeft]);
		if (bulletsLeft == 0)
		{
			DispatchMessage("UpdateUIOnReload");
		}
	}

	protected override void StartReload()
	{
		base.StartReload();
		DispatchMessage("OnStartReload");
		DispatchMessage("SpawnBulletShells");
	}

	protected override void ReloadBullet()
	{
		luckyBullets[bulletsLeft] = LuckUtil.AssertWhichLuckTypeWillBeApplied(SceneUtils.FindObject<Player>().GetLuck()) == LuckTypes.LUCKY;
		DispatchMessage("OnReloadedBullet", luckyBullets[bulletsLeft]);
		base.ReloadBullet();
	}

	public override void OnReloadDone()
	{
		base.OnReloadDone();
		DispatchMessage("UpdateUIOnReloadDone", bulletsLeft);
	}
}
