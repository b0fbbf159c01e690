/*
 * Ends a level after a timed walk. Activation turns off the follow camera and player input and
 * schedules DeActivate after moveTime seconds. Meanwhile FixedUpdate moves the character every
 * physics step. Deactivation saves the level data and has LevelFinisher load a scene after a
 * delay.
 */
using UnityEngine;

[RequireComponent(typeof(LevelFinisher))]
public class LevelTimedFinisher : CutSceneComponent
{
	public CharacterControl characterControl;
	private Player player;
	public float moveTime = 3;
	public Direction moveDirection = Direction.RIGHT;
	
	// Use this for initialization
	void Awake()
	{
		player = SceneUtils.FindObject<Player>();
	}
	
	void FixedUpdate()
	{
		if (isActivated)
		{
			characterControl.DoMove((int)moveDirection);
		}
	}
	
	public void OnListenerTrigger(Collider coll)
	{
		if (coll.gameObject.GetComponent<Player>())
		{
			characterControl.DoMove(0);
			DeActivate();
		}
	}
	
	public override void OnActivated()
	{
		SceneUtils.FindObject<FollowCamera2D>().enabled = false;
		player.GetComponent<PlayerInputComponent>().enabled = false;
		// With the default moveTime of 3, the walk lasts three seconds unless a Player trigger
		// deactivates it sooner.
		Invoke("DeActivate", moveTime);
	}

	public override void OnDeActivated()
	{
		this.GetComponent<LevelFinisher>().SaveData();
		this.GetComponent<LevelFinisher>().DoLoadSceneWithDelay();
	}
	
}
