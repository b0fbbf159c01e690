/*
 * Controls the two-part Morton boss. Morton and his son are activated together, and an action
 * manager sequences the fight's actions from the moment the boss fight starts. Damage to either
 * body lowers Morton's single health pool. The first time health reaches the second-stage limit
 * the son is moved in front of Morton, and once he has been hit there enough times he dies and the
 * fight switches to rage mode. Death also removes the son, every bullet in the scene and the
 * shared shooting state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Morton : BossEnemy
{
    //Sounds, objects
    public MortonSon mortonSon;
    private MortonActionManager mortonActionManager;
    private SlomoComponent slomoComponent;
    private Transform sonInFrontOfMortonPosition;
    private MortonSharedCode sharedCode;

    //Variables
    private bool sonIsInFrontOfMorton;
    public int timesThatSonCanBeHitInFrontOfMorton = 3;
    public float moveSpeed = 1f;
    private int timesThatSonGotHit;

    //Other
    private Animation2D luckAnimation;
    private EnemyLuckComponent enemyLuckComponent;

    #region Initializing
    public override void Awake()
    {
        Activate();
        mortonSon.Activate();
        mortonSon.DisableActivation();
        mortonSon.DisableDeactivation();
        sharedCode = GetComponent<MortonSharedCode>();

        base.Awake();
        sonInFrontOfMortonPosition = transform.Find("BodyContainer/SonInFrontOfMortonPosition");
        mortonSon.AddEventListener(gameObject);

        mortonActionManager = GetComponent<MortonActionManager>();
        // Passes both bodies so each action can reach Morton and his son.
        mortonActionManager.Initialize(this, mortonSon);

        slomoComponent = GetComponent<SlomoComponent>();
        luckAnimation = transform.Find("BodyContainer/Animations/LuckAnimationsContainer/LuckAnimation").GetComponent<Animation2D>();
        enemyLuckComponent = GetComponentInChildren<EnemyLuckComponent>();
        enemyLuckComponent.AddEventListener(gameObject);
    }

    //When the bossFightStarts, we start the first action
    public override void OnStartBossFight ()
    {
        base.OnStartBossFight();
        mortonActionManager.StartFirstAction();
    }
    #endregion

    #region luck
    public void OnLuckApplied (LuckObject luckObject)
    {
        if(!luckObject.usesPlayerLuck)
        {
            luckAnimation.Play(true, false, false);
        }
    }
    #endregion

    #region OnHit
    public void OnSonHit(int damage)
    {
        // Hits on the son come out of Morton's health and health bar.
        health -= damage;
        bossHealthBar.OnBossHit(damage);

        // This check runs before DoExtraOnHit, so the hit that first crosses the limit does not
        // count, because the current action is not yet SonInFrontOfMorton. With the default 3, the
        // third later qualifying hit kills the son and dispatches RageMode.
        if (health <= secondStageHealthLimit && mortonActionManager.GetCurrentActionType() == MortonActionType.SonInFrontOfMorton)
        {
            timesThatSonGotHit++;

            if (timesThatSonGotHit >= timesThatSonCanBeHitInFrontOfMorton)
            {
                mortonSon.RemoveEventListener(gameObject);
                mortonSon.OnDie();
                slomoComponent.DoSlomo(true);
                mortonActionManager.OnActionDone(MortonActionType.RageMode);
            }
        }

        DoExtraOnHit();

        if (health <= 0 && !isDead)
        {
            OnDie();
        }
    }
    #endregion
    
    public void OnSpawnEnemies()
    {
        animationManager.PlayAnimationByName("SpawnEnemies", true, false);
    }

    public void OnGoingUpDown()
    {
        animationManager.PlayAnimationByName("ExtendWallThing", true, false);
    }

    #region Hit / die
    public override void OnHit(float onHitPositionY, int damage)
    {
        base.OnHit(onHitPositionY, damage);
        DoExtraOnHit();
    }

    private void DoExtraOnHit()
    {
        // The flag makes this switch happen once, on the first hit at or below the limit from
        // either Morton or the son.
        if (health <= secondStageHealthLimit && !sonIsInFrontOfMorton)
        {
            sonIsInFrontOfMorton = true;
            mortonActionManager.OnActionDone(MortonActionType.SonInFrontOfMorton);
        }
    }

    public override void OnDie ()
    {
        base.OnDie();

        if (!mortonSon.IsDead())
        {
            mortonSon.RemoveEventListener(gameObject);
            mortonSon.OnDie();
        }

        List<Bullet> bullets = SceneUtils.FindObjects<Bullet>();
        // The i--, i++ pair keeps i at 0, so each pass destroys the first bullet and removes it
        // until the list is empty; every Bullet in the scene goes, not only Morton's.
        for(int i = 0; i < bullets.Count; i--, i++)
        {
            Destroy(bullets[i].gameObject);
            bullets.RemoveAt(i);
        }

        GetComponent<AITurnComponent>().enabled = false;
        GetComponent<MortonSharedCode>().OnDie();
    }

    public override void OnBossActionDone(bool isKilled)
    {
        // A boss action ending without a kill deactivates Morton before the base handling runs.
        if (!isKilled)
        {
            active = false;
        }

        base.OnBossActionDone(isKilled);
    }
    #endregion

    #region Getters & Setters
    public Transform GetInFrontOfMortonPosition ()
    {
        return sonInFrontOfMortonPosition;
    }

    public MortonSharedCode GetShared ()
    {
        return sharedCode;
    }

    public AnimationManager2D GetAnimationManager ()
    {
        return animationManager;
    }
    #endregion
}
