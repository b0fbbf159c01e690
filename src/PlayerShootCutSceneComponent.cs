using UnityEngine;

/// <summary>
/// Makes the player shoot every half second until deactivateTime runs out.
/// </summary>
public class PlayerShootCutSceneComponent : CutSceneComponent
{
	public CharacterControl playerControl;
	private PlayerShootComponent playerShootComponent;
	public float deactivateTime = 5f;

	// Use this for initialization
	void Awake()
	{
		playerShootComponent = playerControl.GetComponentInChildren<PlayerShootComponent>();

		//we want to know if the player pressed shoot
		playerShootComponent.AddEventListener(gameObject);
	}

	void FixedUpdate()
	{
	}

	public override void OnActivated()
	{
		DoShoot();
		Invoke("DeActivate", deactivateTime);
	}

	/**
	 * Say the player pressed shoot!
	 **/
	private void DoShoot()
	{
		playerControl.DoShoot();
		// DoShoot reschedules itself, so it keeps firing until it is cancelled on deactivation.
		Invoke("DoShoot", 0.5f);
	}

	private void DoReload()
	{
		CancelInvoke("DoShoot");
		playerControl.DoReload();
		Invoke("DoReload", 0.1f);
	}

	public override void OnDeActivated()
	{
		CancelInvoke("DoShoot");
		OnFinished();
	}

}
