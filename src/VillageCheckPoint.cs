using UnityEngine;

/// <summary>
/// Saves on every entry, once per visit until the player leaves. The trigger stays enabled, as a
/// disabled trigger would never hear the player leave.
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
