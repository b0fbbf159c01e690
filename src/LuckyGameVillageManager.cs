/*
 * Village level manager: after the base Awake it sets player input to town mode and listens to
 * every child door and level select poster. It also disables collisions for one more layer pair
 * and hides the bullets display when one is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuckyGameVillageManager : LuckyGameManager
{
	public Transform bulletsDisplay;
	
	private List<Door> doors;
	
	public override void Awake()
	{
		base.Awake();
		player.GetComponent<PlayerInputComponent>().SetInTown(true);
		doors = new List<Door> (GetComponentsInChildren<Door> ());
		
		doors.ForEach (delegate(Door door) {
			door.AddEventListener(gameObject);
		});
		
		
		foreach (LevelSelectPoster aLevelSelectPoster in GetComponentsInChildren<LevelSelectPoster>())
		{
			aLevelSelectPoster.AddEventListener(gameObject);
		}
		
		
		Physics.IgnoreLayerCollision(15, 11);
		


		if (bulletsDisplay)
		{
			bulletsDisplay.active = false;
		}
	}
}
