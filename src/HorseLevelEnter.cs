/*
 * Drives the horse in a fixed direction until it reaches a trigger. Activation turns off the
 * follow camera and any HorsePlayerInput, then registers for the child TriggerListener. While
 * active, FixedUpdate pushes the horse every physics step. When a Horse touches the trigger, the
 * horse stops and the component deactivates, which hands camera and input back.
 */
using UnityEngine;

public class HorseLevelEnter : CutSceneComponent
{
	public Horse horse;
	public Direction moveDirection = Direction.RIGHT;
	private TriggerListener triggerListener;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	void FixedUpdate()
	{
		if (isActivated)
		{
			horse.DoMove((int)moveDirection);
		}
	}

	public void OnListenerTrigger(Collider coll)
	{
		if (coll.gameObject.GetComponent<Horse>())
		{
			horse.DoMove(0);
			DeActivate();
		}
	}

	public override void OnActivated()
	{
		SceneUtils.FindObject<FollowCamera2D>().enabled = false;
				
		if (SceneUtils.FindObject<HorsePlayerInput>())
		{
			SceneUtils.FindObject<HorsePlayerInput>().enabled = false;
		}
		triggerListener = GetComponentInChildren<TriggerListener>();
		triggerListener.AddEventListener(gameObject);
	}

	public override void OnDeActivated()
	{
		// The camera is pointed at the horse before it is re-enabled, so it resumes by following
		// the horse and not its earlier target.
		SceneUtils.FindObject<FollowCamera2D>().gameObjectToFollow = horse.gameObject;
		SceneUtils.FindObject<FollowCamera2D>().enabled = true;

		if (SceneUtils.FindObject<HorsePlayerInput>())
		{
			SceneUtils.FindObject<HorsePlayerInput>().enabled = true;
		}

		base.OnDeActivated();
	}
}
