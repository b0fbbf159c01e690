using UnityEngine;

/// <summary>
/// A drop container that the duck opens by touching it.
/// </summary>
public class LuckyDropContainer : DropContainer
{
	private bool hasDropped;

	/// <summary>
	/// Drops at most once, however often it is touched.
	/// </summary>
	public void DoDrop () {
		if(!hasDropped) {
			hasDropped = true;
			Drop();
		}
	}
}
