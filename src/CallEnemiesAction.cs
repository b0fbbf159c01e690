/*
 * Runs one summon phase of the Morton fight. Morton plays his summon animation, the listed
 * animations start, and one enemy type is chosen for the whole phase. Enemies of that type then
 * appear one at a time at random spawn points, with a random pause before each. A counter of live
 * enemies falls as each reports its death, and when it reaches zero the animations resume,
 * Morton's shared code is told moving is done, and 1.5 seconds later the action hands over to
 * RegularShoot.
 */
using UnityEngine;
using System.Collections.Generic;

public class CallEnemiesAction : MortonAction
{
    //Objects, sounds
    public SimpleUnityAnimationController[] animationsWithSimpleController;
    public Transform[] spawnTargets;
    public List<Enemy> enemyTypesThatCanBeSpawned;

    //Variables
    public float activationTimeout = 2f;
    public float minimumSpawnTimeout = 1f;
    public float maximumSpawnTimeout = 3f;
    public int minimumAmountOfEnemiesSpawned = 1;
    public int maximumAmountOfEnemiesSpawned = 4;
    private int enemyTypeIndex;
    private int enemiesAlive;
    private int amountOfEnemiesToSpawn;

    #region Initializing
    protected override void OnActionStarted()
    {
        enemyTypeIndex = Random.Range(0, enemyTypesThatCanBeSpawned.Count);
        morton.OnSpawnEnemies();
        // Unity's integer Random.Range excludes the maximum, so the defaults 1 and 4 give 1, 2 or
        // 3 enemies.
        amountOfEnemiesToSpawn = Random.Range(minimumAmountOfEnemiesSpawned, maximumAmountOfEnemiesSpawned);
        // The live counter starts at the full planned amount, so the phase ends only after every
        // enemy that will be spawned has died, not just those already on screen.
        enemiesAlive = amountOfEnemiesToSpawn;

        for (int i = 0; i < animationsWithSimpleController.Length; i++)
        {
            animationsWithSimpleController[i].Play();
        }

        Invoke("SpawnEnemy", Random.Range(minimumSpawnTimeout, maximumSpawnTimeout));
    }

    protected override void OnActionFinished()
    {
        base.OnActionFinished();
        // Finishing early cancels both the pending spawn and the delayed hand-over, so a phase
        // that was left no longer spawns or dispatches RegularShoot afterwards.
        CancelInvoke("OnReallyDone");
        CancelInvoke("SpawnEnemy");

        for (int i = 0; i < animationsWithSimpleController.Length; i++)
        {
            animationsWithSimpleController[i].DoResume();
        }
    }
    #endregion

    #region Spawning
    private void SpawnEnemy()
    {
        int spawnTargetIndex = Random.Range(0, spawnTargets.Length);
        Enemy enemy = (Enemy)Instantiate(enemyTypesThatCanBeSpawned[enemyTypeIndex], spawnTargets[spawnTargetIndex].position, Quaternion.identity);
        enemy.AddEventListener(gameObject);
        enemy.active = true;
        enemy.activationTimeout = activationTimeout;
        SoundUtils.SetSoundVolumeToSavedValue(SoundType.FX);
        enemy.Activate();
        amountOfEnemiesToSpawn--;

        if (amountOfEnemiesToSpawn > 0)
        {
            Invoke("SpawnEnemy", Random.Range(minimumSpawnTimeout, maximumSpawnTimeout));
        }
    }

    public void OnBeforeEnemyDies()
    {
        if (!isActive)
        {
            return;
        }

        enemiesAlive--;

        if(enemiesAlive <= 0 && isActive)
        {
            OnSpawningDone();
        }
    }

    public void OnSpawningDone()
    {
        CancelInvoke("OnTimeRanOut");
        CancelInvoke("SpawnEnemy");

        for (int i = 0; i < animationsWithSimpleController.Length; i++)
        {
            animationsWithSimpleController[i].DoResume();
        }

        morton.GetShared().OnMovingDone();
        Invoke("OnReallyDone", 1.5f);
    }

    public void OnReallyDone()
    {
        OnDone(MortonActionType.RegularShoot);
    }
    #endregion EndSpawning
}
