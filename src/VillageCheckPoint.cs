using UnityEngine;

/// <summary>
/// Saves on every entry: the trigger turns off on entry and back on when the player leaves.
/// </summary>
public class VillageCheckPoint : CheckPoint
{
    public override void OnTriggerEnter (Collider coll)
	{
		Player player = coll.gameObject.GetComponent<Player>();
		
		if (player != null)
		{
			DispatchMessage("SaveCheckPoint", checkPointNumber);	
    
            collider.enabled = false;
		}
	}
	
    public void OnTriggerExit (Collider coll)
	{
		Player player = coll.gameObject.GetComponent<Player>();
		
		if (player != null)
		{
			collider.enabled = true;
		}
	}
}
