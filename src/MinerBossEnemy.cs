/*
 * Drives a miner boss through a repeating cycle held in a small state machine. It throws an axe
 * upward and digs into the ground, where hits are ignored. When the axe strikes the ceiling, rocks
 * rain and the camera shakes, and after a random time the boss digs out at a random x, turned
 * toward the player. It then throws a random number of axes at the player, one per state entry,
 * and when none are left it starts the upward throw again. Transitions come from SwitchState, from
 * finished-animation callbacks and from Invoke calls that name methods by string, so renaming a
 * method breaks its timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinerBossEnemy : BossEnemy
{
    private enum BossState
    {
        Idle,
        StartRockRain,
        RockRainStarted,
        ThrowingAxeAtPlayer,
        GoingInTunnel,
        GettingOutTunnel,
        Dead
    }

    //Objects, sounds
    public RandomFallingRocks randomFallingRocks;
    public TextBoxManager textBoxManager;
    public RandomTeleportPositions randomTeleportPositions;
    public BossThrowAxe throwAxePrefab;
    /// <summary>
    /// Throws left in the current volley; set in PrepareToThrowAxesAtPlayer and decremented on each
    /// ThrowingAxeAtPlayer entry.
    /// </summary>
    private int axesLeftToThrow;
    /// <summary>
    /// Last axe thrown; OnAxeHit only starts a rock rain while this axe is still alive and reports
    /// that it can hit the ceiling.
    /// </summary>
    private BossThrowAxe thrownAxe;

    //Variables
    private BossState bossState;
    public int minAmountOfAxesThrown;
    public int maxAmountOfAxesThrown;
    public Vector3 cameraShakeAmount;
    public float axeThrowSpeed = 1f;
    public float minAxeThrowTimeout;
    public float maxAxeThrowTimeout;
    public float minRockRainTime;
    public float maxRockRainTime;
    public Transform throwUpTransform;
    public Transform throwForwardTransform;
    public Transform throwForwardLowTransform;
    /// <summary>
    /// Set for the double-throw attack and cleared as soon as the second axe leaves, so the next
    /// single throw is not doubled.
    /// </summary>
    private bool isThrowingTwoAxes;

    //Other
    private EnemyLuckComponent enemyLuckComponent;
    private Animation2D luckAnimation;
    private SpriteRenderer light;
    private SoundObject shakeSound;
    private BodyContainer bodyContainer;

    public override void Awake()
    {
        base.Awake();
        textBoxManager.AddEventListener(gameObject);
        enemyLuckComponent = GetComponentInChildren<EnemyLuckComponent>();
        enemyLuckComponent.AddEventListener(gameObject);
        luckAnimation = transform.Find("BodyContainer/Animations/LuckAnimationsContainer/LuckAnimation").GetComponent<Animation2D>();
        light = transform.Find("LightSprite").GetComponent<SpriteRenderer>();
        shakeSound = transform.Find("Sounds/OnShakeSound").GetComponent<SoundObject>();
        bodyContainer = transform.Find("BodyContainer").GetComponent<BodyContainer>();
    }

    public void OnLuckApplied(LuckObject luckObject)
    {
        if (!luckObject.usesPlayerLuck)
        {
            luckAnimation.Play(true, false, false);
        }
    }

    public void OnStandUp()
    {
        animationManager.PlayAnimationByName("StandingUp", true, false);
    }

    public override void OnStartBossFight()
    {
        SwitchState(BossState.StartRockRain);
    }

    public override void OnBossActionDone(bool isKilled)
    {
        if (!isKilled)
        {
            active = false;
        }

        base.OnBossActionDone(isKilled);
    }

    #region Animations
    public override void OnAnimationDone(Animation2D animation2D)
    {
        base.OnAnimationDone(animation2D);

        // Each finished throwing animation releases its axe at the end of the wind-up; the
        // direction is a unit x toward the player's side, or straight up for ThrowingUp.
        if (animation2D.name == "ThrowingUp")
        {
            ThrowAxe(new Vector3(0, 1f), throwUpTransform);
            // The upward throw leads straight into digging; the rock rain only starts when that
            // axe later reports hitting the ceiling.
            SwitchState(BossState.GoingInTunnel);
        }

        if (animation2D.name == "ThrowingHigh")
        {
            ThrowAxe(new Vector3((int)MathUtils.GetHorizontalDirection(globalPlayer.transform.position, transform.position), 0), throwForwardTransform);

            if (isThrowingTwoAxes)
            {
                isThrowingTwoAxes = false;
                ThrowAxe(new Vector3((int)MathUtils.GetHorizontalDirection(globalPlayer.transform.position, transform.position), 0), throwForwardLowTransform);
            }
        }

        if (animation2D.name == "ThrowingLow")
        {
            ThrowAxe(new Vector3((int)MathUtils.GetHorizontalDirection(globalPlayer.transform.position, transform.position), 0), throwForwardLowTransform);

            if (isThrowingTwoAxes)
            {
                Logger.Log("throwing second axe");
                isThrowingTwoAxes = false;
                ThrowAxe(new Vector3((int)MathUtils.GetHorizontalDirection(globalPlayer.transform.position, transform.position), 0), throwForwardTransform);
            }
        }

        // Coming out of the tunnel restores everything GoingInTunnel switched off (collider,
        // physics, vital point, luck collider and light) before the next volley.
        if (animation2D.name == "DigAndShow")
        {
            collider.enabled = true;
            rigidbody.isKinematic = false;
            rigidbody.useGravity = true;
            vitalPoint = transform.Find("BodyContainer/VitalPoint");
            enemyLuckComponent.EnableCollider();
            light.enabled = true;
            PrepareToThrowAxesAtPlayer();
        }

        // Only x is teleported while hidden; y and z stay, so the boss resurfaces at the same
        // height.
        if (animation2D.name == "DigAndHide")
        {
            float xPos = randomTeleportPositions.GetRandomTeleportPosition().transform.position.x;
            transform.position = new Vector3(xPos, transform.position.y, transform.position.z);
        }
    }
    #endregion

    #region Axe stuff
    private void ThrowAxe(Vector3 direction, Transform transformToUse)
    {
        thrownAxe = (BossThrowAxe)Instantiate(throwAxePrefab, transformToUse.position, bodyContainer.transform.rotation);
        thrownAxe.Start();

        if(direction.y > 0)
        {
            thrownAxe.FireUp(axeThrowSpeed);
        }
        else
        {
            thrownAxe.Fire(axeThrowSpeed);
        }
        thrownAxe.AddEventListener(gameObject);
        animationManager.PlayAnimationByName("Standing", true, false);
    }

    /// <summary>
    /// Runs by timer when the rock rain ends: it stops listening to the last axe, digs the boss out
    /// and stops the rocks.
    /// </summary>
    private void StopSpawnRocks ()
    {
        thrownAxe.RemoveEventListener(gameObject);
        SwitchState(BossState.GettingOutTunnel);
        randomFallingRocks.StopSpawningRocks();
    }
    #endregion

    #region Spawning rocks attacks
    private void PrepareToThrowAxesAtPlayer()
    {
        // Integer Random.Range excludes the maximum, so a minimum of 2 and a maximum of 5 give
        // volleys of 2 to 4 axes.
        axesLeftToThrow = Random.Range(minAmountOfAxesThrown, maxAmountOfAxesThrown);
        Invoke("ThrowAxeAtPlayer", 1f);
    }

    private void ThrowAxeAtPlayer()
    {
        SwitchState(BossState.ThrowingAxeAtPlayer);
    }
    #endregion

    #region State machine
    private void SwitchState(BossState newState)
    {
        switch (newState)
        {
            case BossState.Idle:
                animationManager.PlayAnimationByName("Standing", true, false);
                break;

            case BossState.StartRockRain:
                animationManager.PlayAnimationByName("ThrowingUp", true, false);
                animationManager.AddEventListenerTo("ThrowingUp", gameObject);
                break;

            // Each entry schedules the next entry before throwing, so a volley paces itself: with
            // 2 axes left it throws, throws again, and the third entry finds 0 and restarts the
            // rock-rain cycle.
            case BossState.ThrowingAxeAtPlayer:
                if (axesLeftToThrow > 0)
                {
                    Invoke("ThrowAxeAtPlayer", Random.Range(minAxeThrowTimeout, maxAxeThrowTimeout));
                }
                else
                {
                    SwitchState(BossState.StartRockRain);
                    // Returning keeps bossState at StartRockRain, as set by the nested call,
                    // instead of overwriting it with ThrowingAxeAtPlayer.
                    return;
                }
                axesLeftToThrow--;

                // The first stage draws 0 or 1, a single high or low axe. The second stage draws 0
                // to 4, where 2, 3 and 4 all give the low throw plus a second, high axe, so three
                // draws in five throw two axes.
                int chosenAttack = Random.Range(0, 2);
                if (IsInSecondStage())
                {
                    chosenAttack = Random.Range(0, 5);
                }

                GetComponent<AITurnComponent>().TurnToPlayer();
                if (chosenAttack == 0)
                {
                    animationManager.PlayAnimationByName("ThrowingHigh", true, false);
                    animationManager.AddEventListenerTo("ThrowingHigh", gameObject);
                }
                else if (chosenAttack == 1)
                {
                    animationManager.PlayAnimationByName("ThrowingLow", true, false);
                    animationManager.AddEventListenerTo("ThrowingLow", gameObject);
                }
                else
                {
                    animationManager.PlayAnimationByName("ThrowingLow", true, false);
                    animationManager.AddEventListenerTo("ThrowingLow", gameObject);
                    isThrowingTwoAxes = true;
                }
                break;

            case BossState.GoingInTunnel:
                DispatchMessage("OnUnstuckKnife", null);
                animationManager.PlayAnimationByName("DigAndHide", true, false);
                // Underground the boss is kinematic, without gravity or collider and with no vital
                // point, until DigAndShow finishes.
                rigidbody.isKinematic = true;
                rigidbody.useGravity = false;
                collider.enabled = false;
                vitalPoint = null;
                enemyLuckComponent.DisableCollider();
                light.enabled = false;
                animationManager.AddEventListenerTo("DigAndHide", gameObject);
                break;

            case BossState.GettingOutTunnel:
                //Turn to player here
                
                GetComponent<AITurnComponent>().Turn(MathUtils.GetHorizontalDirection(globalPlayer.transform.position, transform.position));
                animationManager.PlayAnimationByName("DigAndShow", true, false);
                animationManager.AddEventListenerTo("DigAndShow", gameObject);
                break;
        }
        bossState = newState;
    }
    #endregion

    #region Onhits
    public override void OnHit(float onHitPositionY, int damage = 1)
    {
        // Hits are dropped while the boss is digging in or out.
        if(bossState != BossState.GoingInTunnel && bossState != BossState.GettingOutTunnel)
        {
            base.OnHit(onHitPositionY, damage);
        }
    }

    public void SpawnRocks()
    {
        // Only one rock rain runs at a time; a second ceiling hit during a rain does nothing, so
        // no second stop timer is stacked.
        if(bossState != BossState.RockRainStarted)
        {
            SwitchState(BossState.RockRainStarted);
            SceneUtils.FindObject<ControllerRumbleComponent>().DoVibrate();
            // The second stage passes 2 to the rock spawner instead of 1.
            if(IsInSecondStage())
            {
                randomFallingRocks.SpawnFallingRocks(2);
            }
            else
            {
                randomFallingRocks.SpawnFallingRocks(1);
            }
            
            Invoke("StopSpawnRocks", Random.Range(minRockRainTime, maxRockRainTime));
        }
    }

    public void OnAxeHit(GameObject hitObject)
    {
        Ceiling ceiling = hitObject.GetComponent<Ceiling>();
        // Unity's implicit bool on objects is false for destroyed ones, so a destroyed or missing
        // axe fails this check.
        if(ceiling && thrownAxe && thrownAxe.CanHitCeiling())
        {
            SpawnRocks();
            DoCameraShake();
            shakeSound.Play(true);
            Invoke("StopCameraShake", 0.6f);
            Destroy(thrownAxe.gameObject);
        }
    }

    public override void OnDie()
    {
        light.enabled = false;
        // Dead has no case in SwitchState; the call only records the state, and the pending
        // next-throw timer is cancelled right after.
        SwitchState(BossState.Dead);
        CancelInvoke("ThrowAxeAtPlayer");
        GetComponent<AITurnComponent>().enabled = false;

        List<BossThrowAxe> bossThrowAxes = SceneUtils.FindObjects<BossThrowAxe>();
        // The i--, i++ pair leaves i at 0, so each pass takes the first axe, removes it from the
        // list and destroys it until the list is empty.
        for(int i = 0; i < bossThrowAxes.Count; i--, i++)
        {
            BossThrowAxe throwAxe = bossThrowAxes[i];
            bossThrowAxes.RemoveAt(i);
            Destroy(throwAxe.gameObject);
        }
        
        randomFallingRocks.DestroyAllRocks();
        base.OnDie();
    }
    #endregion

    private void StopCameraShake ()
    {
        CancelInvoke("DoCameraShake");
        shakeSound.Stop();
    }

    /// <summary>
    /// Re-invokes itself every 0.2 seconds until StopCameraShake cancels it; OnAxeHit schedules
    /// that 0.6 seconds after the first shake, giving three or four shakes.
    /// </summary>
    private void DoCameraShake()
    {
        SceneUtils.FindObject<CameraShaker>().ShakeCamera(cameraShakeAmount, false);
        Invoke("DoCameraShake", 0.2f);
    }
}
