using UnityEngine;

/// <summary>
/// Saves on every entry: the trigger turns off on entry and back on when the player leaves. It
/// stays enabled, as a disabled trigger would never hear the player leave.
/// </summary>
public class VillageCheckPoint : CheckPoint
{
    private bool isPlayerInside;

    public override void OnTriggerEnter (Collider coll)
	{
		Player player = coll.gameObject.GetComponent<Player>();
		
		if (player != null && !isPlayerInside)
		{
			DispatchMessage("SaveCheckPoint", checkPointNumber);	
    
            isPlayerInside = true;
		}
	}
	
    public void OnTriggerExit (Collider coll)
	{
		Player player = coll.gameObject.GetComponent<Player>();
		
		if (player != null)
		{
			isPlayerInside = false;
		}
	}
}
