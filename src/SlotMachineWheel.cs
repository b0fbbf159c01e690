/*
 * Drives one wheel of the slot machine. Initialize and Reset split the shared item list into
 * winnable and normal items. OnStop uses the player's luck to pick the item for the winning row
 * and reports it as OnSlotItemChosen. It then places copies of that item and of two random display
 * items under the winning, top and bottom anchors. Reset destroys those copies and refills the
 * lists, since drawing normal items removes them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class SlotMachineWheel : DispatchBehaviour {
	/// <summary>
	/// Scales luck before it is compared with the payoff roll.
	/// </summary>
	public float luckRatioUsed = 1f;
    public Animation2D wheelAnimation;
    private List<SlotItem> winableSlotItems;
    private List<SlotItem> normalSlotItems;
    private Transform winningSprite;
    private Transform topSprite;
    private Transform bottomSprite;
    private SoundObject slotStopSound;
	
    public void Initialize(List<SlotItem> slotItems) {
        CopyAndDivideSlotItems(slotItems);
        slotStopSound = transform.Find("Sounds/StopSlot").GetComponent<SoundObject>();
        winningSprite = transform.Find("WinningSprite");
        topSprite = transform.Find("TopSprite");
        bottomSprite = transform.Find("BottomSprite");
        if (wheelAnimation) {
            wheelAnimation.Play();
        }
    }

    // called by Slotmachine
    public void Reset(List<SlotItem> slotItems) {
        CopyAndDivideSlotItems(slotItems);
        RemoveSlotItemsFromTransformsIfTheyContainSlotItems(); 
    }

    private void CopyAndDivideSlotItems(List<SlotItem> slotItems) {
        winableSlotItems = new List<SlotItem>();
        // Fresh lists each time, so removals during a round leave the caller's list untouched.
        winableSlotItems.AddRange(slotItems.Where(slotItem => slotItem.isWinable));
        normalSlotItems = new List<SlotItem>();
        normalSlotItems.AddRange(slotItems.Where(slotItem => ! slotItem.isWinable));
    }

	public void OnStop (int luck) {
		// The winning row is filled first, so its item is picked and reported before the top and
		// bottom rows draw from the normal list.
		AttachSlotItem(PickWinningSlotItem(luck), winningSprite);
        AttachSlotItem(GetRandomSlotItem(), topSprite);
        AttachSlotItem(GetRandomSlotItem(), bottomSprite);
        if (wheelAnimation) {
            wheelAnimation.Stop();
            wheelAnimation.Hide();
        }
    }
    private void AttachSlotItem(SlotItem slotItem, Transform chosenParent) {
        // Copies the item prefab, then parents the copy and zeroes its local position so it sits
        // on the row's anchor.
        SlotItem slotItemInstance = (SlotItem)Instantiate(slotItem, chosenParent.position, Quaternion.identity);
        slotItemInstance.transform.parent = chosenParent;
        slotItemInstance.transform.localPosition = Vector3.zero;
    }
	
    private SlotItem PickWinningSlotItem(int luck) {
 		
		SlotItem slotItem = null;
		
		// Range(0, 8) gives 0 to 7. With luck 3 and ratio 1, rolls 0 to 3 win, half the time; luck
		// 7 or more always picks a winnable item, and luck 0 wins only on a roll of 0.
		int payOffChance = UnityEngine.Random.Range(0, 8);
		Logger.Log("payOffChance " + payOffChance);
		if (luck * luckRatioUsed >= payOffChance) {
			slotItem = GetRandomWinableSlotItem();
        } else {
			slotItem = GetRandomNormalSlotItem();
        }
        slotStopSound.Play(true);
        DispatchMessage("OnSlotItemChosen", slotItem);
		return slotItem;
	}

 

    private SlotItem GetRandomSlotItem() {
        // Display rows prefer normal items and fall back to winnable ones when none are left.
        if (normalSlotItems.Count > 0) {
            return GetRandomNormalSlotItem();
        }
        return GetRandomWinableSlotItem();
    }


    private SlotItem GetRandomWinableSlotItem() {
        int randomIdx = UnityEngine.Random.Range(0, winableSlotItems.Count);
        // Winnable items are not removed, so the same one can come up again.
        return winableSlotItems[randomIdx];
    }

    private SlotItem GetRandomNormalSlotItem() {
        int randomIdx = UnityEngine.Random.Range(0, normalSlotItems.Count);
        Logger.Log(normalSlotItems.Count);
        SlotItem slotItem = normalSlotItems[randomIdx];
        // Removal shows each normal item at most once per wheel per round; the list must not be
        // empty when this runs, or the index is out of range.
        normalSlotItems.RemoveAt(randomIdx);
        return slotItem;
    }
	
	
 
    private void RemoveSlotItemsFromTransformsIfTheyContainSlotItems() {
        // Each row holds at most one copy after a stop; Destroy takes effect at the end of the
        // frame.
        SlotItem winningSlotItem = winningSprite. GetComponentInChildren<SlotItem>();
        SlotItem topSlotItem = topSprite.GetComponentInChildren<SlotItem>();
        SlotItem bottomSlotItem = bottomSprite.GetComponentInChildren<SlotItem>();

        if (winningSlotItem) {
            Destroy(winningSlotItem.gameObject);
        }
        if (topSlotItem) {
            Destroy(topSlotItem.gameObject);
        }
        if (bottomSlotItem) {
            Destroy(bottomSlotItem.gameObject);
        }
    }
}
