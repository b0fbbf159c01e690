using UnityEngine;

/// <summary>
/// Passes its trigger's enter and exit on to its listeners as OnListenerTrigger and
/// OnListenerTriggerExit, with the collider that entered or left. Subclasses filter the enter.
/// </summary>
public class TriggerListener : DispatchBehaviour
{
	public virtual void OnTriggerEnter(Collider coll)
	{
		DispatchMessage("OnListenerTrigger", coll);
	}

	public void OnTriggerExit(Collider coll)
	{
		DispatchMessage("OnListenerTriggerExit", coll);
	}
}
