/*
 * Runs a slot machine played by shooting it. Each bullet in its trigger charges the player once
 * per round and stops the next wheel, passing in the player's luck. Wheels report their chosen
 * item through OnSlotItemChosen. Once all have reported, the round is won when every item shares
 * one type, which drops loot or spawns gold. Reset is then scheduled to clear the text, the
 * collected items and the wheels.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotMachine : MonoBehaviour {
    private enum SlotMachineState {
        READY,
        HIT,
        RESETTING
    }

    /// <summary>
    /// The full item set is handed to every wheel on Awake and on each Reset.
    /// </summary>
    public List<SlotItem> slotSprites;
    public List<SlotItem> wonSlotItems;
    private List<SlotMachineWheel> slotMachineWheels;
    /// <summary>
    /// Index of the next wheel to stop; it reaches the wheel count after the last stop, and only
    /// Reset sets it back to 0.
    /// </summary>
    private int currentWheelIndex;
    private TextMesh outputMesh;

    public int goldPayout = 20;
    public int cashRequired = 10;
    public float resetTimeout = 1f;


    /// <summary>
    /// Set when the fee is paid and cleared when the result is shown, so one fee covers all the
    /// wheel stops of a round.
    /// </summary>
    private bool isPaid;
    private SlotMachineState slotMachineState;
    
    private SoundObject winSound;

	void Awake () {
        wonSlotItems = new List<SlotItem>();
        outputMesh = transform.Find("Output").GetComponent<TextMesh>();
        winSound = transform.Find("Sounds/WinSound").GetComponent<SoundObject>();
        slotMachineWheels = new List<SlotMachineWheel>(GetComponentsInChildren<SlotMachineWheel>());
        slotMachineWheels.ForEach(slotMachineWheel => slotMachineWheel.Initialize(slotSprites));
        // Registering as a listener lets each wheel's OnSlotItemChosen reach this object.
        slotMachineWheels.ForEach(slotMachineWheel => slotMachineWheel.AddEventListener(gameObject));
	}

    public void OnStartSlotMachine(int luck) {
        LetPlayerPayIfNotPaidYet();
        // With too little cash nothing happens, and once every wheel has stopped, further shots
        // stop no wheel.
        if (isPaid && currentWheelIndex < slotMachineWheels.Count) {
            slotMachineWheels[currentWheelIndex].OnStop(luck);
            currentWheelIndex++;
        }
    }

    private void LetPlayerPayIfNotPaidYet() {
        Player player = SceneUtils.FindObject<Player>();
        if(!isPaid && player.GetCash() >= cashRequired) {
            player.DecrementCash(cashRequired);
            isPaid = true;
        }
    }

   

    private  void OnSlotItemChosen(SlotItem slotItem) {
        wonSlotItems.Add(slotItem);
        // The result is decided only after every wheel has reported one item.
        if(wonSlotItems.Count == slotMachineWheels.Count) {
            if (AssertIfWon()) {
                outputMesh.text = "*** YOU WONNN!! ***";
                winSound.Play(true);
                // Loot comes from the last reported item; on a win, all items share its type.
                if (slotItem.isWinable && slotItem.loot) {
                    if (slotItem.slotItemType != SlotItem.SlotItemType.GOLD) {
                        Loot loot = (Loot)Instantiate(slotItem.loot, transform.position, Quaternion.identity);
                        loot.OnDrop();

                    } else {
                        // For gold, the loot prefab is spawned goldPayout times, which is 20
                        // copies with the default.
                        MoneyDrop gold = (MoneyDrop)slotItem.loot;
                        SpawnGold(gold);
                    }

                }
            } else {
                outputMesh.text = "*** AHH! LOSER! ***";
            }
            isPaid = false;
            // Reset runs after resetTimeout seconds and is looked up by name.
            Invoke("Reset", resetTimeout);
		}
    }
    private void SpawnGold(MoneyDrop moneyDrop) {
        for (int i = 0; i < goldPayout; i++) {
            MoneyDrop goldInstance = (MoneyDrop)Instantiate(moneyDrop, transform.position, Quaternion.identity);
            goldInstance.OnDrop();
        }
    }


    public void OnTriggerEnter(Collider coll) {
        Bullet bullet = coll.gameObject.GetComponent<Bullet>();
        if (bullet) {
            int luck = SceneUtils.FindObject<PlayerLuckComponent>().GetLuck();
            Destroy(bullet.gameObject);
            OnStartSlotMachine(luck);
        }
    }
    public void OnTriggerExit(Collider coll) {
        PlayerGambleComponent playerGambleComponent = coll.gameObject.GetComponent<PlayerGambleComponent>();
        if (playerGambleComponent) {
            playerGambleComponent.CannotGamble();
        }
    }
   
 

    private bool AssertIfWon() {
        SlotItem.SlotItemType wonSlotItemType = wonSlotItems[0].slotItemType;
        // A win means every collected item has the first item's type; the list is never empty
        // here, since this runs only once the count matches the wheels.
        return wonSlotItems.TrueForAll(wonSlotItem => wonSlotItem.slotItemType == wonSlotItemType);
    }

    public void  Reset() {
        // Cancels any pending timed Reset, so a direct call is not repeated by the timer.
        CancelInvoke("Reset");
        outputMesh.text = "come play!";
        wonSlotItems = new List<SlotItem>();
		slotMachineWheels.ForEach(slotMachineWheel => slotMachineWheel.Reset(slotSprites));
        currentWheelIndex = 0;
        Debug.Log("reset");
	}

   


}
