using UnityEngine;

/// <summary>
/// Something luck can be rolled onto. A luck component that catches it in its trigger listens to it
/// and calls ApplyLuck with its luck; the roll is sent back to the listeners as OnLuckApplied or
/// OnUnLuckApplied with this object. Subclasses act on the outcome by overriding those two.
/// </summary>
public class LuckObject : DispatchBehaviour
{
	public LuckObjectTypes luckObjectTypes;

	/// <summary>
	/// True when the player's luck is rolled onto this object, false when an enemy's is.
	/// </summary>
	public bool usesPlayerLuck = true;

	public void ApplyLuck (int luck) {
		if(LuckUtil.AssertWhichLuckTypeWillBeApplied(luck, 1.0f, usesPlayerLuck) == LuckTypes.LUCKY) {
			OnLuckApplied();
		}
		else {
			OnUnLuckApplied();
		}
	}

	protected virtual void OnLuckApplied () {
		DispatchMessage("OnLuckApplied", this);
	}

	protected virtual void OnUnLuckApplied () {
		DispatchMessage("OnUnLuckApplied", this);
	}
}
