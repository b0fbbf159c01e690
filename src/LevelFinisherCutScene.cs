/*
 * Walks the character in moveDirection every physics step while active, with the follow camera and
 * player input off, until the player touches moveTarget. That stop saves the level data and
 * deactivates, and deactivation asks the required LevelFinisher to load a scene after a delay.
 */
using UnityEngine;

[RequireComponent(typeof(LevelFinisher))]
public class LevelFinisherCutScene : CutSceneComponent
{
	public CharacterControl characterControl;
	public TriggerListener moveTarget;
	private Player player;
	public Direction moveDirection = Direction.RIGHT;

	// Use this for initialization
	void Awake()
	{
		player = SceneUtils.FindObject<Player>();
		moveTarget.AddEventListener(gameObject);
	}

	void FixedUpdate()
	{
		if (isActivated)
		{
			characterControl.DoMove((int)moveDirection);
		}
	}

	public virtual void OnListenerTrigger(Collider coll)
	{
		if (coll.gameObject.GetComponent<Player>())
		{
			characterControl.DoMove(0);
			this.GetComponent<LevelFinisher>().SaveData();
			DeActivate();
		}
	}

	public override void OnActivated()
	{
		// The target's collider is enabled when the walk starts, so the end trigger can fire
		// during it.
		moveTarget.collider.enabled = true;
		SceneUtils.FindObject<FollowCamera2D>().enabled = false;
		player.GetComponent<PlayerInputComponent>().enabled = false;
	}

	public override void OnDeActivated()
	{
		this.GetComponent<LevelFinisher>().DoLoadSceneWithDelay();
	}

}
