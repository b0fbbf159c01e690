/*
 * Spawns loot at this object's position on each Drop call: a luck-weighted number of coins,
 * amountOfLuckDropped luck pickups to one side, a heart by chance, and a life and a gold bar when
 * their flags are set. Every item gets OnDrop after it is created.
 */
using UnityEngine;
using System;

public class DropContainer : DispatchBehaviour
{
	public MoneyDrop moneyDrop;
	public LuckyPickup luckyPickup;
	public HeartDrop heartDrop;
    public LifeDrop lifeDrop;

    public GoldBar goldBarDrop;

    /// <summary>
    /// These flags spawn their item on every Drop, with no chance roll.
    /// </summary>
    public bool dropsLife = false;
    public bool dropsGoldBar = false;

	public int amountOfLuckDropped;
    private int amountOfGoldDropped = 0;

    public int maxGoldDropped = 10;
    public int minGoldDropped = 5;

	public float luckRatioUsed = 1.0f;
	public float luckDropOffset = 1.0f;
	
	public float heartDropOffset = -1.0f;
    public bool dropsHeart = true;

    public float dropHeartChance = 50.0f; //1 / 2 chance
    public float dropLifeChance = 25.0f; //1 / 4 chance
	
	// Use this for initialization
	public void Start()
	{
	
	}
	
	// Update is called once per frame
	public void Update()
	{
	
	}
	
	/// <summary>
	/// Counts up to maxGoldDropped rolls. LUCKY always drops a coin; any other result drops one
	/// only while fewer than minGoldDropped have dropped, so more luck drops more gold.
	/// </summary>
	public virtual void Drop()
	{
        // Reset on each call, so coins are counted per drop, not across drops.
        amountOfGoldDropped = 0;

        LuckComponent luckComponent = SceneUtils.FindObject<PlayerLuckComponent>();

        for (int i = 0; i < maxGoldDropped; i++)
        {
            // One luck roll per slot. With min 5 and max 10, the first five slots always drop a
            // coin and later slots drop one only on LUCKY, so one Drop yields 5 to 10 coins.
            LuckTypes luckType = LuckUtil.AssertWhichLuckTypeWillBeApplied(luckComponent.GetLuck(), luckRatioUsed, true);
           
            if (luckType == LuckTypes.LUCKY)
            {
                MoneyDrop moneyDropInstance = (MoneyDrop)Instantiate(moneyDrop, transform.position, Quaternion.identity);
                moneyDropInstance.OnDrop();
                amountOfGoldDropped++;
            }
            else if (amountOfGoldDropped < minGoldDropped)
            {
                MoneyDrop moneyDropInstance = (MoneyDrop)Instantiate(moneyDrop, transform.position, Quaternion.identity);
                moneyDropInstance.OnDrop();
                amountOfGoldDropped++;
            }
        }

        // Zero or negative counts spawn none; all pickups stack luckDropOffset units along x.
        if(amountOfLuckDropped > 0)
		{
			for (int i = 0; i < amountOfLuckDropped; i++)
			{
				LuckyPickup luckyPickupInstance = (LuckyPickup)Instantiate(luckyPickup, new Vector3(transform.position.x + luckDropOffset, transform.position.y, transform.position.z), Quaternion.identity);
				luckyPickupInstance.OnDrop();
			}
		}
		
		if (AssertIfDropHeart())
		{
			HeartDrop heartDropInstance = (HeartDrop)Instantiate(heartDrop, new Vector3(transform.position.x + heartDropOffset, transform.position.y, transform.position.z), Quaternion.identity);
			heartDropInstance.OnDrop();
		}
        
        // The life and the gold bar reuse heartDropOffset, so they appear where a heart would.
        if (dropsLife)
        {
            LifeDrop lifeDropInstance = (LifeDrop)Instantiate(lifeDrop, new Vector3(transform.position.x + heartDropOffset, transform.position.y, transform.position.z), Quaternion.identity);
            lifeDropInstance.OnDrop();
        }

        if (dropsGoldBar)
        {

		    GoldBar goldBarDropInstance = (GoldBar)Instantiate(goldBarDrop, new Vector3(transform.position.x + heartDropOffset, transform.position.y, transform.position.z), Quaternion.identity);
            // Listeners get the bar before it is made pickable and before its OnDrop runs.
            DispatchMessage("OnGoldSpawned", goldBarDropInstance);
            goldBarDropInstance.canBePickedUp = true;
            goldBarDropInstance.OnDrop();
        }
	}
	
    /// <summary>
    /// Random.Range(0, 100) gives an int from 0 to 99, and the heart drops when dropHeartChance is
    /// at least the roll. The default of 50 therefore succeeds on 51 of 100 values. Nothing drops
    /// when dropsHeart is false.
    /// </summary>
    private bool AssertIfDropHeart()
    {
        bool dropCanOccur = false;

        if (dropsHeart && dropHeartChance >= UnityEngine.Random.Range(0, 100))
        {
            dropCanOccur = true;
        }

        return dropCanOccur;
    }
}
