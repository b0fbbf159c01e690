/*
 * Offers the player a "Kill" prompt at a defeated boss and, once the action is taken, plays the
 * kill animation and returns control one second later. OnCanDoAction stores the player's
 * CharacterControl, which DoAction and OnBossKilled both depend on. Until that has happened,
 * DoAction does nothing.
 */
using UnityEngine;

public class BossActionKillObject : VillageActionObject
{
    public BossNames bossName;

    private CharacterControl playerCharacterControl;
	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

    protected override void OnCanDoAction(PlayerVilageObjectActionComponent playerVillageObjectActionComponent)
    {
        base.OnCanDoAction(playerVillageObjectActionComponent);
        playerVillageObjectActionComponent.GetPlayerInputComponent().SetInTown(true);
        playerVillageObjectActionComponent.GetPlayerInputComponent().SetAtVillageObject();
        playerCharacterControl = playerVillageObjectActionComponent.GetComponent<CharacterControl>();
        SceneUtils.FindObject<PressActionDisplay>().Show("Kill " + bossName.ToString(), false);

    }

    protected override void OnCannotDoAction(PlayerVilageObjectActionComponent playerVillageObjectActionComponent)
    {
        base.OnCannotDoAction(playerVillageObjectActionComponent);
        playerVillageObjectActionComponent.GetPlayerInputComponent().SetInTown(false);
    }

    public override void DoAction()
    {
        if (playerCharacterControl)
        {
            // Listeners receive true, which BossEnemy.OnBossActionDone reads as the boss being
            // killed.
            DispatchMessage("OnBossActionDone", true);

            playerCharacterControl.GetComponent<PlayerInputComponent>().enabled = false;

            // Disabling this object's collider keeps the prompt from being offered a second time.
            collider.enabled = false;
            
            playerCharacterControl.PlayKillBossAnimation(bossName);

            // OnBossKilled is called by name after one second and turns back on the input disabled
            // above.
            Invoke("OnBossKilled", 1f);
        }
    }

    public void OnBossKilled()
    {
        this.OnCannotDoAction(playerCharacterControl.GetComponent<PlayerVilageObjectActionComponent>());
        playerCharacterControl.GetComponent<PlayerInputComponent>().enabled = true;
    }
}
