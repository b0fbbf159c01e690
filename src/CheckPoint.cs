/*
 * Trigger checkpoint: when an object with a Player enters, it sends SaveCheckPoint with its number
 * to its listeners and shows the save display. It then runs any SaveExtraData beside it,
 * force-enables the knife and plays its animations when a child Animation2D exists. Last, it
 * disables its collider so later entries do nothing. OnLoaded is an empty hook that spawners call
 * when the player restarts here.
 */
using UnityEngine;

public class CheckPoint : DispatchBehaviour
{
    public Transform specialCameraYPosition;
    public int checkPointNumber;

    private Animation2D playerAnimation;

    void Awake()
    {
        playerAnimation = GetComponentInChildren<Animation2D>();
    }
	
    // Use this for initialization
    public void Start()
    {
    
    }
	
    // Update is called once per frame
    public void Update()
    {
    
    }
	
	public virtual void OnTriggerEnter(Collider coll)
	{
		Player player = coll.gameObject.GetComponent<Player>();
		
		if (player != null)
		{
			DispatchMessage("SaveCheckPoint", checkPointNumber);		
			SceneUtils.FindObject<SaveDisplay>().Show();
            
            if (GetComponent<SaveExtraData>())
            {
                GetComponent<SaveExtraData>().DoSave();
            }
            
            player.GetComponent<KnifeThrowComponent>().ForceEnableKnife();

            if (playerAnimation)
            {
                playerAnimation.Play();
                animation.Play();
            }
            
			collider.enabled = false;
		}
	}

	public virtual void OnLoaded()
	{
	}
}
