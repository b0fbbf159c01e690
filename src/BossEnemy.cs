/*
 * Runs a boss enemy through its fight and what follows. FillUpHealth shows the health bar, and the
 * bar's OnHealthFilledUp message closes the invisible walls; hits then drain the bar alongside
 * base health. OnDie opens the walls, drops loot, plays Death and enables the child kill and save
 * colliders. Their OnBossActionDone message picks between the real death and enabling the level
 * finisher.
 */
using UnityEngine;

public class BossEnemy : Enemy
{
    public int secondStageHealthLimit = 10;
    public float cutSceneDelay = 2;

    public LuckCharm luckCharmToDrop;
	
	public BloodSpawner realBloodSpawner;
    public BloodSpawner bloodSpawnerOnKill;

    public CutSceneManager cutSceneManagerToStartOnKill;	

    public Collider levelFinisherCutSceneToEnableOnDeath;
    public BossHealthBar bossHealthBar;

    protected BossActionKillObject bossKillAction;
	protected BossActionSaveObject bossSaveAction;
	
	/// <summary>
	/// Both child actions must exist for the boss to listen to them. Their colliders start disabled
	/// so no prompt shows before the boss dies.
	/// </summary>
	public override void Awake()
    {
        base.Awake();

        bossKillAction = GetComponentInChildren<BossActionKillObject>();
        bossSaveAction = GetComponentInChildren<BossActionSaveObject>();

        if (bossKillAction && bossSaveAction)
		{
            bossKillAction.AddEventListener(gameObject);
            bossSaveAction.AddEventListener(gameObject);
            bossKillAction.collider.enabled = false;
            bossSaveAction.collider.enabled = false;
		}

        DisableActivation();
        DisableDeactivation();

        // The inherited bloodSpawner is pointed at realBloodSpawner, while bloodSpawnerOnKill is
        // used only by ShowBloodOnDie.
        bloodSpawner = realBloodSpawner;
	}

    public virtual void OnStartBossFight()
    {
    }

    /// <summary>
    /// The BossHealthBar dispatches this once it has filled. Enabling every InvisibleWall collider
    /// locks the arena, and then OnHealthFillingUpDone is passed on.
    /// </summary>
    public virtual void OnHealthFilledUp()
    {
        SceneUtils.FindObjects<InvisibleWall>().ForEach(invisibleWall =>
            {
                invisibleWall.collider.enabled = true;
            });

        DispatchMessage("OnHealthFillingUpDone");
    }

    /// <summary>
    /// isKilled is true from the kill action and false from the save action. The kill collider is
    /// disabled in both cases. Sparing also disables the save collider and enables the level
    /// finisher. Killing turns the player toward the boss, triggers slow motion and plays the real
    /// death.
    /// </summary>
    public virtual void OnBossActionDone(bool isKilled)
    { 
        bossKillAction.collider.enabled = false;

        if (!isKilled)
        {
            bossSaveAction.collider.enabled = false;
            levelFinisherCutSceneToEnableOnDeath.enabled = true;
        }

        
        if (isKilled)
        {
            var player = SceneUtils.FindObject<Player>();
            
            player.GetComponent<BodyControl>().Turn((int)MathUtils.GetHorizontalDirection(transform.position, player.transform.position));
            this.GetComponent<SlomoComponent>().DoSlomo();
            OnBossDead();
        }
    }

    /// <summary>
    /// The bar is updated before base handling, so each point of damage hides one icon.
    /// </summary>
    public override void OnHit(float onHitPositionY, int damage)
    {
        bossHealthBar.OnBossHit(damage);
        base.OnHit(onHitPositionY, damage);
    }
	
	public override void OnDie()
	{
        DispatchMessage("OnUnstuckKnife");
        bossHealthBar.active = false;
		SceneUtils.FindObjects<InvisibleWall>().ForEach(invisibleWall =>
            {
                invisibleWall.collider.enabled = false;
            });
        
		lootContainer.Drop();
        bossKillAction.collider.enabled = true;
        bossSaveAction.collider.enabled = true;
        collider.enabled = false;
        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;
        
        animationManager.PlayAnimationByName("Death", true);
        animationManager.AddEventListenerTo("Death", gameObject);

        GetComponent<SlomoComponent>().DoSlomo();

        vitalPoint = null;

        if (cutSceneManagerToStartOnKill)
        {
            cutSceneManagerToStartOnKill.StartCutScene(false);
        }
        else
        {
            Invoke("ReEnableCamera", cutSceneDelay);
        }

        GiveLuckCharmToPlayer();
	}

    protected void GiveLuckCharmToPlayer()
    {
        if (luckCharmToDrop)
        {
            luckCharmToDrop.active = true;
            luckCharmToDrop.transform.parent = null;
            luckCharmToDrop.OnDrop();
        }
    }

    public void FillUpHealth()
    {
        bossHealthBar.active = true;
        bossHealthBar.AddEventListener(this.gameObject);
        bossHealthBar.FillUpHealth(this.health);
    }

    private void ReEnableCamera()
    {
        SceneUtils.FindObject<FollowCamera2D>().enabled = true;
    }

    /// <summary>
    /// When Death ends, the boss loops NearDeath and starts listening to the player's
    /// CharacterControl.
    /// </summary>
    public virtual void OnAnimationDone(Animation2D animation2D)
    {
        if (animation2D.name == "Death")
        {
            animationManager.PlayAnimationByName("NearDeath", false);
            SceneUtils.FindObject<Player>()
                      .GetCharacterControl()
                      .AddEventListener(gameObject);
        }
    }

    public virtual void OnBossDead()
    {
        animationManager.PlayAnimationByName("RealDeath", true);
        ShowBloodOnDie();
    }

	protected override void OnActivated()
	{
	}
	
	protected override void OnDeactivated()
	{
	}

    public void ShowBloodOnDie()
    {
        bloodSpawnerOnKill.SpawnBlood();
    }

    /// <summary>
    /// With the default limit of 10, the second stage starts once health is 10 or lower.
    /// </summary>
    protected bool IsInSecondStage()
    {
        return health <= secondStageHealthLimit;
    }
}
