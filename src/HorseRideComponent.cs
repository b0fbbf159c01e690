using UnityEngine;

/// <summary>
/// Lets its character ride the scene's horse: on the horse it sits on the HorseRideCollider and is
/// carried along, kinematic and without gravity, and its CharacterControl knows it is on a horse (doors
/// for a carried boss refuse it, and it does not talk).
/// </summary>
public class HorseRideComponent : MonoBehaviour
{
	private Horse horse;
	private CharacterControl characterControl;

	/// <summary>
	/// Finds the horse and the character; called before OnJumpOnHorse.
	/// </summary>
	public void Initialize()
	{
		horse = SceneUtils.FindObject<Horse>();
		characterControl = GetComponent<CharacterControl>();
	}

	/// <summary>
	/// The character stops, which starts its standing idle, and is seated. With takesReins the horse's
	/// HorsePlayerInput is switched on at once; PlayerOnHorseSpawner passes false and leaves it to the
	/// level's cutscene (HorseLevelEnter switches it on at its end).
	/// </summary>
	public void OnJumpOnHorse(bool takesReins)
	{
		// Looked up here: the spawner seats the player from the level manager's Awake, before Horse.Start
		// has found its seat, so GetHorseRideCollider would still be null.
		Transform seat = horse.GetComponentInChildren<HorseRideCollider>().transform;
		characterControl.StandStill();
		transform.parent = seat;
		transform.position = seat.position;
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		characterControl.SetOnHorse(true);

		// HorsePlayerInput may not exist in the scene.
		if (SceneUtils.FindObject<HorsePlayerInput>())
		{
			SceneUtils.FindObject<HorsePlayerInput>().enabled = takesReins;
		}
	}

	/// <summary>
	/// The rider holds the frame it shows: every animation of its CharacterControl stops, so the
	/// standing idle neither goes on nor turns into its idle cycle.
	/// </summary>
	public void CancelIdleAnimations()
	{
		foreach (Animation2D animation2D in characterControl.GetAnimationManager().GetComponentsInChildren<Animation2D>())
		{
			animation2D.Stop();
		}
	}
}
