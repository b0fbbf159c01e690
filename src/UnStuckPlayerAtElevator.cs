using UnityEngine;

/// <summary>
/// Holds the character still for unstuckTime seconds, then ends.
/// </summary>
public class UnStuckPlayerAtElevator : CutSceneComponent
{
	public CharacterControl characterToUnstuck;
	public float unstuckTime = .5f;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public override void OnActivated()
	{
		// DeActivate runs after the delay, so the stop below happens only once the time is up.
		Invoke("DeActivate", unstuckTime);
	}

	public override void OnDeActivated()
	{
		characterToUnstuck.DoMove(0);
		base.OnDeActivated();
	}
}
