/*
 * Level manager that wires the scene in Awake, starts play in OnStart, toggles pause on the Start
 * button, and owns loading and saving. Awake registers it with the level finisher and with each
 * checkpoint under Level/CheckPoints. It then has this object's PlayerSpawner spawn the player,
 * which calls back into LoadDataAndCheckPoint to restore the save and pick a checkpoint. Saves go
 * through DoSave, which builds a new collection from the player and GameSettings, or through
 * SavePlayerGameDataWhenPlayerDied, which edits the stored one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class LuckyGameManager : GameManager
{
    protected Player player;
    public VillageTownText villageTownText;

    private List<CheckPoint> checkPoints;
	private DuckCompanion duckCompanion;
	private VillageDuckCompanion villageDuckCompanion;
	private LuckComponent luckComponent;
	private LevelFinisher levelFinisher;
	private bool isGamePaused;
	private bool canPause = true;
    /// <summary>
    /// Starts true so the Start button cannot pause before OnStart clears it.
    /// </summary>
    private bool isPauseDisabledOverride = true;
    /// <summary>
    /// Holds the time scale in effect at pause, so resuming restores it instead of 1; pausing
    /// during a 0.5 slow motion resumes at 0.5.
    /// </summary>
    private float savedTimeScale = 1;
	
    /// <summary>
    /// Also set at runtime by DisablePausing and EnablePausing; while it is true, Update ignores
    /// the Start button.
    /// </summary>
    public bool isPauseDisabledInEditor;
    public Scene scene;
	public List<SoundObject> backgroundMusics;
    private PlayerSpawner normalSpawner;

    public virtual void Awake()
	{
		Screen.showCursor = false;
		
		player = GetComponentInChildren<Player>();
		
		levelFinisher = GetComponentInChildren<LevelFinisher> ();
		
		if (levelFinisher) 
		{
			levelFinisher.AddEventListener(gameObject);
		}
		
		duckCompanion = GetComponentInChildren<DuckCompanion>();

		// The duck's DuckActionManager hears the player's OnRolling, which knocks a resting duck off.
		if (duckCompanion)
		{
			player.GetComponent<CharacterControl>().AddEventListener(duckCompanion.gameObject);
		}
		
		villageDuckCompanion = GetComponentInChildren<VillageDuckCompanion>();

		luckComponent = SceneUtils.FindObject<PlayerLuckComponent>();

        // Listener registration and spawning depend on this child. Without it only an error is
        // logged, and checkPoints and normalSpawner stay unset.
        if (transform.Find("Level/CheckPoints"))
		{
			checkPoints = new List<CheckPoint> (transform.Find ("Level/CheckPoints").GetComponentsInChildren<CheckPoint> ());
			
			checkPoints.ForEach (delegate(CheckPoint checkPoint) {
				checkPoint.AddEventListener (gameObject);
			});

            // The spawner sits on this same object and calls back into LoadDataAndCheckPoint, so
            // checkPoints must be filled before this call.
            normalSpawner = GetComponent<PlayerSpawner>();
            normalSpawner.SpawnPlayer(this);
		}
        else
        {
            Logger.Log("checkpoints were NOT FOUND", LogType.Error);   
        }

		Physics.IgnoreLayerCollision (9, 8);
		
		Physics.IgnoreLayerCollision (9, 9, true);
		
		Physics.IgnoreLayerCollision (11, 10);
		
		Physics.IgnoreLayerCollision (12, 8);

        SoundUtils.SetSoundVolumeToSavedValue(SoundType.FX);
        SoundUtils.SetSoundVolumeToSavedValue(SoundType.BG);
    }
	
	/// <summary>
	/// Plays every background track, lets the spawner start the opening cutscene or hand control
	/// over, then listens to the player and unlocks pausing. The town name shows only at saved
	/// checkpoint 0, which SaveGameForLevelFinisher writes, or at 1, the fallback start.
	/// </summary>
	public override void OnStart()
	{
		backgroundMusics.ForEach(delegate(SoundObject backgroundMusic)
        {
		    backgroundMusic.Play(false);
		});

        normalSpawner.OnStart();
        player.AddEventListener(gameObject);
        isPauseDisabledOverride = false;

        SaveDataCollection saveDataCollection = SaveUtils.LoadData();
        
        if (villageTownText != null)
        {
        	if (saveDataCollection.checkPointNumber == 1 || saveDataCollection.checkPointNumber == 0)
        	{
        		villageTownText.Show();
				villageTownText.GetComponentInChildren<VillageSpraySound>().Play(true);
        	}
        }
		
	}
	
	public virtual void Update()
	{
		// Start toggles between pause and resume only while neither lock flag is set.
		if (Input.GetButtonDown ("Start")) {
			if (!isPauseDisabledInEditor && !isPauseDisabledOverride) {
				canPause = false;
				
				if (!isGamePaused) {
					OnGamePause ();
				} else {
					OnGameResume ();
				}
			}
		}
	}
	
	/// <summary>
	/// Pausing is locked first so Start cannot bring up the pause screen over the game over screen.
	/// </summary>
	public void ShowGameOverScreen()
	{
		DisablePausing();
		SceneUtils.FindObjects<SlomoComponent> ().ForEach (delegate(SlomoComponent slomoComponent) {
			slomoComponent.StopSlomo ();
		});

		player.GetComponent<PlayerInputComponent>().enabled = false;
		SceneUtils.FindObject<GameOverScreen>().Show();
	}
	
	public void DisablePausing()
	{
		isPauseDisabledInEditor = true;
	}
	
	public void EnablePausing()
	{
		isPauseDisabledInEditor = false;
	}
	
	public void OnGamePause()
	{
		foreach (SoundObject backgroundMusic in backgroundMusics)
        {
			if (backgroundMusic.active) backgroundMusic.Pause();
		}
		savedTimeScale = Time.timeScale;
        Time.timeScale = 0;

		isGamePaused = true;
		
		PauseHelper.PauseGame ();
		
		SceneUtils.FindObject<PauseScreen>().Show();
	}
	
	public void OnGameResume()
	{
		foreach (SoundObject backgroundMusic in backgroundMusics) 
        {
			if (backgroundMusic.active) backgroundMusic.Resume();
		}
        Time.timeScale = savedTimeScale;

		isGamePaused = false;
		
		PauseHelper.ResumeGame ();
		
		SceneUtils.FindObject<PauseScreen>().Hide();
	}
	
	/// <summary>
	/// Restores the save onto the player, luck, GameSettings and hearts, then returns the
	/// checkpoint whose number matches the save, falling back to checkpoint 1. A save at 0, as
	/// SaveGameForLevelFinisher writes, therefore starts at checkpoint 1 unless a checkpoint
	/// numbered 0 exists. Null comes back only when checkpoint 1 is missing too.
	/// </summary>
	public CheckPoint LoadDataAndCheckPoint()
	{
        SaveDataCollection saveDataCollection = SaveUtils.LoadData();
        int goldBarsCollected = SaveUtils.LoadGoldBarsCollected();
        
		player.SetGoldBarsCollected(goldBarsCollected); 
        player.GetCharacterControl().SetPickedUpBossName(saveDataCollection.carryingBoss);
        player.GetCharacterControl().SetBossDead(saveDataCollection.isCarryingDeadBoss);
        player.SetCash(saveDataCollection.cash);
        player.SetCashAtStartOfLevel(saveDataCollection.cashAtStartOfLevel);
        luckComponent.SetLuck(saveDataCollection.luckAmount);

		CheckPoint checkPoint = checkPoints.Find(delegate (CheckPoint checkPointKey)
        {
			return checkPointKey.checkPointNumber == saveDataCollection.checkPointNumber;
		});

        // Maxima are rebuilt as default plus saved extras, the inverse of DoSave; a default of 3
        // with 2 extra hearts gives 5.
        GameSettings.MAX_HEALTH = GameSettings.DEFAULT_HEALTH + saveDataCollection.extraHearts;
        GameSettings.MAX_LIVES = GameSettings.DEFAULT_LIVES + saveDataCollection.extraLives;

        HeartContainer heartContainer = SceneUtils.FindObject<HeartContainer>();
        heartContainer.ExpandHeartsTo(GameSettings.MAX_HEALTH);
        player.SetLivesLeft(saveDataCollection.livesLeft);

        if (saveDataCollection.playerCanThrowDynamite)
        {
            player.GetComponent<SpecialItemComponent>().EnableDynamite();
        }

        if (saveDataCollection.playerCanUseShield)
        {
            player.GetComponent<SpecialItemComponent>().EnableShield();
        }

        if (saveDataCollection.playerCanUseShotGun)
        {
            player.GetComponent<SpecialItemComponent>().EnableShotGun();
        }

        // Logs only when a checkpoint matched but the save names another scene; the match is still
        // returned.
        if (checkPoint && saveDataCollection.sceneName != scene)
        {
            Logger.Log("checkpoint not found or levelname not same as current level", LogType.Warning);
        }

		if (!checkPoint)
        {

			checkPoint = checkPoints.Find(delegate (CheckPoint checkPointKey)
			{
				return checkPointKey.checkPointNumber == 1;
			});
		}

        	
		return checkPoint;
	}

    /// <summary>
    /// Rewrites only the checkpoint and lives in the stored save. With lives left, the player keeps
    /// the saved checkpoint and current lives. With none, play restarts at checkpoint 1 with
    /// MAX_LIVES, the items removed and cash reset to what it was at level start.
    /// </summary>
    public void SavePlayerGameDataWhenPlayerDied()
    {
        SaveDataCollection saveDataCollection = SaveUtils.LoadData();

        int checkPointNumber = 1;
        int livesLeft = GameSettings.MAX_LIVES;

        if (player.HasLivesLeft())
        {
            checkPointNumber = saveDataCollection.checkPointNumber;
            livesLeft = player.GetLivesLeft();
        }
        else
        {
            saveDataCollection.playerCanUseShield = false;
            saveDataCollection.playerCanThrowDynamite = false;
            saveDataCollection.playerCanUseShotGun = false;
            saveDataCollection.cash = saveDataCollection.cashAtStartOfLevel;
        }

        saveDataCollection.checkPointNumber = checkPointNumber;
        saveDataCollection.livesLeft = livesLeft;

        DoSaveWithFullCollectionData(saveDataCollection);
        
    }

    public void SaveCheckPoint(int checkpointNumber)
    {
        DoSave(scene, checkpointNumber);
    }

    /// <summary>
    /// Only the scene and checkpoint of the passed collection are used; the rest is rebuilt from
    /// the player.
    /// </summary>
    public void SaveGameForDoor(SaveDataCollection saveDataCollection)
    {
        DoSave(saveDataCollection.sceneName, saveDataCollection.checkPointNumber);
    }

    /// <summary>
    /// Checkpoint 0 is stored; LoadDataAndCheckPoint turns it into checkpoint 1 when no checkpoint
    /// has number 0.
    /// </summary>
    public void SaveGameForLevelFinisher(Scene sceneToSave)
    {
        DoSave(sceneToSave, 0);
    }

    /// <summary>
    /// Builds a new collection instead of editing the stored one. Fields not set here or in
    /// SaveExtraDataBasedOnSceneToSave keep the values a new SaveDataCollection starts with.
    /// </summary>
    private void DoSave(Scene sceneToSave, int checkPointNumber)
    {
        SaveDataCollection saveDataCollection = new SaveDataCollection();

        // During level-select play every save names Scene.CloverCreek_7_Test instead of
        // sceneToSave.
        if (GameSettings.IS_USING_LEVELSELECT)
        {
            saveDataCollection.sceneName = Scene.CloverCreek_7_Test;
        }
        else
        {
            saveDataCollection.sceneName = sceneToSave;
        }
        
        saveDataCollection.checkPointNumber = checkPointNumber;
        saveDataCollection.luckAmount = 0;
        saveDataCollection.cash = player.GetCash();
        saveDataCollection.cashAtStartOfLevel = player.GetCashAtStartOfLevel();
        saveDataCollection.livesLeft = player.GetLivesLeft();
        saveDataCollection.carryingBoss = player.GetCharacterControl().IsCarryingBoss() ? player.GetCharacterControl().GetCarryingBoss() : BossNames.None;
        saveDataCollection.isCarryingDeadBoss = player.GetCharacterControl().IsCarryingDeadBoss();
        // Stored as amounts above the defaults; LoadDataAndCheckPoint adds the defaults back.
        saveDataCollection.extraLives = GameSettings.MAX_LIVES - GameSettings.DEFAULT_LIVES;
        saveDataCollection.extraHearts = GameSettings.MAX_HEALTH - GameSettings.DEFAULT_HEALTH;

        saveDataCollection = SaveExtraDataBasedOnSceneToSave(saveDataCollection, sceneToSave);

        SaveUtils.SaveGame(saveDataCollection);
    }

    private void DoSaveWithFullCollectionData(SaveDataCollection saveDataCollection)
    {
        SaveUtils.SaveGame(saveDataCollection);
    }

    /// <summary>
    /// Sets at most one item flag, for the item currently held. When sceneToSave differs from the
    /// current scene, starting cash becomes the current cash and luck is zeroed. The item flags are
    /// also cleared then, unless the current scene's name starts with CloverCreek or contains Shop,
    /// Jail, Saloon or YourRoom. The name test reads the current scene, not sceneToSave.
    /// </summary>
    private SaveDataCollection SaveExtraDataBasedOnSceneToSave(SaveDataCollection saveDataCollection, Scene sceneToSave)
    {
        SaveDataCollection returnSaveData = saveDataCollection;
        returnSaveData.playerCanUseShotGun = player.GetComponent<SpecialItemComponent>().GetCurrentSpecialItemType() == SpecialItemTypes.SHOTGUN;
        returnSaveData.playerCanThrowDynamite = player.GetComponent<SpecialItemComponent>().GetCurrentSpecialItemType() == SpecialItemTypes.DYNAMITE;
        returnSaveData.playerCanUseShield = player.GetComponent<SpecialItemComponent>().GetCurrentSpecialItemType() == SpecialItemTypes.SHIELD;

        if (sceneToSave != scene)
        {
            Logger.Log("going to new scene, so reset some data");

            if (!scene.ToString().StartsWith("CloverCreek") && !scene.ToString().Contains("Shop") &&
                !scene.ToString().Contains("Jail") && !scene.ToString().Contains("Saloon") && !scene.ToString().Contains("YourRoom"))
            {
                Logger.Log("resetting .. " + scene.ToString());
                returnSaveData.playerCanUseShotGun = false;
                returnSaveData.playerCanThrowDynamite = false;
                returnSaveData.playerCanUseShield = false;
            }
            

            returnSaveData.luckAmount = 0;
            returnSaveData.cashAtStartOfLevel = saveDataCollection.cash;
        }

        return returnSaveData;
    }
}
