/*
 * Places the player when a level loads, through two calls LuckyGameManager makes in order:
 * SpawnPlayer during its Awake, then OnStart. SpawnPlayer restores the save and either readies the
 * opening cutscene with input and camera follow off, or places the player at the saved checkpoint.
 * OnStart then starts that cutscene or shows the UI and returns input.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{
	public bool usesCutScene;
	public CutSceneManager cutSceneAtStartOfLevel;
	
	protected bool playCutSceneOnStart;
	protected CheckPoint savedCheckPoint;
	protected Player playerToSpawn;
	
	// Use this for initialization
	void Awake ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public virtual void SpawnPlayer (LuckyGameManager luckyGameManager)
	{
		savedCheckPoint = luckyGameManager.LoadDataAndCheckPoint();
		playerToSpawn = SceneUtils.FindObject<Player> ();
        
        // && binds tighter than ||, so the cutscene runs with no checkpoint or at checkpoint 1,
        // and only when usesCutScene is set. LoadDataAndCheckPoint falls back to checkpoint 1, so
        // the checkpoint is null only in a level that has no checkpoint 1.
        if (usesCutScene && !savedCheckPoint || (usesCutScene && savedCheckPoint.checkPointNumber == 1) )
		{
			if (savedCheckPoint)
			{
				// The start checkpoint's trigger is switched off so the player passing it does not
				// fire its save.
				savedCheckPoint.collider.enabled = false;
			}
			playerToSpawn.GetComponent<PlayerInputComponent>().enabled = false;
			SceneUtils.FindObject<FollowCamera2D>().enabled = false;

			playCutSceneOnStart = true;
		}
		else
        {
			savedCheckPoint.OnLoaded();
			SpawnAt(playerToSpawn, savedCheckPoint.transform);
			
			DuckCompanion duckCompanion = SceneUtils.FindObject<DuckCompanion>();
			
			if (duckCompanion)
			{
				// SpawnAt only aligns the duck's x; this also moves it to the player's y, keeping
				// its z.
				duckCompanion.transform.position = new Vector3(playerToSpawn.transform.position.x, playerToSpawn.transform.position.y, duckCompanion.transform.position.z);
			}
		}

	}
	
	/// <summary>
	/// Disables the spawn point's collider so it does not fire under the player, and lets physics
	/// and gravity move the player. It then points the camera at the player, snapping it there
	/// unless sticky following is on. Input is left off; OnStart or EnablePlayerInput turns it back
	/// on.
	/// </summary>
	protected void SpawnAt(Player playerToSpawn, Transform spawnTransform)
    {
		if (spawnTransform.collider)
		{
			spawnTransform.collider.enabled = false;
		}
		
		playerToSpawn.transform.position = spawnTransform.position;
        playerToSpawn.rigidbody.isKinematic = false;
        playerToSpawn.rigidbody.useGravity = true;
        playerToSpawn.GetCharacterControl().FixBugJumpHeldAndReleasedWhenMaybeJumping();
        
		FollowCamera2D followCamera2D = SceneUtils.FindObject<FollowCamera2D> ();

		followCamera2D.gameObjectToFollow = playerToSpawn.gameObject;
		
		if (!followCamera2D.doStickyFollowing)
		{
			// The checkpoint's specialCameraYPosition, when set, gives the camera's y at spawn.
			if (savedCheckPoint && savedCheckPoint.specialCameraYPosition)
			{
				followCamera2D.SetPositionAtFollowingTargetAndSpecialYPosition(savedCheckPoint.specialCameraYPosition);
			}
			else
			{
				followCamera2D.SetPositionAtFollowingTarget();
			}
		}
		
		DuckCompanion duckCompanion = SceneUtils.FindObject<DuckCompanion>();
			
		if (duckCompanion)
		{
			duckCompanion.transform.position = new Vector3(playerToSpawn.transform.position.x, duckCompanion.transform.position.y, duckCompanion.transform.position.z);
			duckCompanion.GetComponent<DuckActionManager>().startDuckActionType = DuckActionType.FLYIDLE;
		}
        
        playerToSpawn.GetComponent<PlayerInputComponent>().enabled = false;
    }
 
	public void OnStart()
	{
        if (playCutSceneOnStart)
        {
			// Subscribing before the cutscene starts lets it report back to OnCutSceneManagerDone.
			cutSceneAtStartOfLevel.AddEventListener(gameObject);
			cutSceneAtStartOfLevel.StartCutScene(playerToSpawn, true);
        }
        else
        {
			Invoke("ShowUIDelayed", 0.2f);
            playerToSpawn.GetComponent<PlayerInputComponent>().enabled = true;
        }
	}

	private void ShowUIDelayed()
	{
		SceneUtils.FindObjects<UIElement>().ForEach(delegate(UIElement uiElement)
		{
			uiElement.Show(false);
		});
	}

	/// <summary>
	/// The opening cutscene is over: control goes back to the player as in OnStart without one.
	/// </summary>
	public virtual void OnCutSceneManagerDone(CutSceneManager cutSceneManager)
	{
		Invoke("ShowUIDelayed", 0.2f);
		playerToSpawn.GetComponent<PlayerInputComponent>().enabled = true;
	}

    public void EnablePlayerInput()
    {
        // Acts only in levels without an opening cutscene; otherwise input returns through the
        // cutscene-done handler.
        if (!usesCutScene)
        {
            playerToSpawn.GetComponent<PlayerInputComponent>().enabled = true;
        }
    }

}
