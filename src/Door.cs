/*
 * Handles going through a door into another scene. A child DoorTrigger reports when the player
 * enters and leaves, which records the player and tells its PlayerDoorComponent whether entry is
 * allowed. OnEnterHouse then either shows the locked tutorial or freezes the player at the door.
 * In that second case it also dispatches SaveGameForDoor with the target scene and checkpoint, and
 * loads the scene half a second later.
 */
using UnityEngine;

public class Door : DispatchBehaviour
{
    public bool canBeEnteredWithBoss;
    public SimpleTutorialComponent onDoorLockedTutorialComponent;
    public Scene doorTargetScene;
    public int targetCheckPointNumber;
    public bool isLocked;

    /// <summary>
    /// Set once a transition starts, so repeated OnEnterHouse calls cannot save or load twice.
    /// </summary>
    TriggerListener doorTrigger;
    bool isBusy;

    Player playerWalkedInDoor;

    void Start()
    {
        doorTrigger =
            transform.Find("DoorTrigger")
                    .GetComponent<TriggerListener>();
        doorTrigger.AddEventListener(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnEnterHouse()
    {
        if (isLocked)
        {
            onDoorLockedTutorialComponent.ShowForTime(3);
        }
        else
        {
            if (!isBusy)
            {
                isBusy = true;
                playerWalkedInDoor.GetCharacterControl().StandStill();
                playerWalkedInDoor.GetComponent<PlayerInputComponent>().enabled = false;
                // Centres the player on the door horizontally while keeping height and depth.
                playerWalkedInDoor.transform.position =
                    new Vector3(transform.position.x,
                                playerWalkedInDoor.transform.position.y,
                                playerWalkedInDoor.transform.position.z);

                SaveDataCollection dataToSave;
                dataToSave = new SaveDataCollection();
                dataToSave.sceneName = doorTargetScene;
                dataToSave.checkPointNumber = targetCheckPointNumber;

                DispatchMessage("SaveGameForDoor", dataToSave);


                Invoke("LoadSceneDelayed", 0.5f);
            }
        }
    }

    private void LoadSceneDelayed()
    {
        Loader.LoadSceneQuickly(doorTargetScene);
    }

    public void OnListenerTrigger(Collider coll)
    {
        var playerDoorComponent = coll.gameObject.GetComponent<PlayerDoorComponent>();
        var player = coll.gameObject.GetComponent<Player>();

        if (player)
        {
            playerWalkedInDoor = player;
        }

        // Both branches read player, so the entering object must also carry Player. Doors open to
        // a boss refuse a player on a horse; other doors require CanPlayTalkAnimation.
        if (playerDoorComponent)
        {
            if (canBeEnteredWithBoss)
            {
                if (!player.GetCharacterControl().IsOnHorse())
                {
                    playerDoorComponent.CanEnterHouse(this);
                }
            }
            else
            {
                if (player.GetCharacterControl().CanPlayTalkAnimation())
                {
                    playerDoorComponent.CanEnterHouse(this);
                }
            }
        }
    }


    public void OnListenerTriggerExit(Collider coll)
    {
        var playerDoorComponent = coll.gameObject.GetComponent<PlayerDoorComponent>();
        var player = coll.gameObject.GetComponent<Player>();

        // Leaving clears the stored player, so OnEnterHouse needs a new trigger enter before it
        // can act.
        if (player)
        {
            playerWalkedInDoor = null;
        }

        if (playerDoorComponent)
        {
            playerDoorComponent.CannotEnterHouse();
        }
    }
}
