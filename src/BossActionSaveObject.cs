/*
 * Offers a "Carry" prompt for sparing a defeated boss. When the action is taken, the player picks
 * the boss up, and input comes back half a second later. OnCanDoAction stores the Player that
 * DoAction and OnBossPickedUp need. Without it, DoAction does nothing.
 */
using UnityEngine;

public class BossActionSaveObject : VillageActionObject
{
    public BossNames bossName;

    Player player;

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
        player = playerVillageObjectActionComponent.GetComponent<Player>();
        playerVillageObjectActionComponent.GetPlayerInputComponent().SetInTown(true);
        playerVillageObjectActionComponent.GetPlayerInputComponent().SetAtVillageObject();
        SceneUtils.FindObject<PressActionDisplay>().Show("Carry " + bossName.ToString(), false);
    }

    protected override void OnCannotDoAction(PlayerVilageObjectActionComponent playerVillageObjectActionComponent)
    {
        base.OnCannotDoAction(playerVillageObjectActionComponent);
        playerVillageObjectActionComponent.GetPlayerInputComponent().SetInTown(false);
    }

    public override void DoAction()
    {
        if (player)
        {
            collider.enabled = false;

            // False tells BossEnemy.OnBossActionDone that the boss was spared, so it enables the
            // level finisher instead of running the death sequence.
            DispatchMessage("OnBossActionDone", false);

            player.GetComponent<PlayerInputComponent>().enabled = false;
            player.GetCharacterControl().PickupBoss(bossName);

            // Input stays off for the 0.5 s pickup. OnBossPickedUp then calls OnCannotDoAction and
            // restores input.
            Invoke("OnBossPickedUp", 0.5f);
        }
    }

    public void OnBossPickedUp()
    {
        this.OnCannotDoAction(player.GetComponent<PlayerVilageObjectActionComponent>());
        player.GetComponent<PlayerInputComponent>().enabled = true;
    }
}
