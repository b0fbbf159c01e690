using UnityEngine;

/// <summary>
/// Passes what enters its trigger on to its listeners under the message name set in the
/// inspector, with the collider.
/// </summary>
public class CustomTriggerListener : DispatchBehaviour
{
	public string messageName;

	public void OnTriggerEnter(Collider coll)
	{
		DispatchMessage(messageName, coll);
	}
}
