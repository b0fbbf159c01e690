using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Destroys every Bullet in the scene and finishes at once.
/// </summary>
public class RemoveAllBulletsCutSceneComponent : CutSceneComponent
{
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
		List<Bullet> bullets = SceneUtils.FindObjects<Bullet>();
		
		// i++ and i-- cancel out, so i stays 0; each pass destroys and removes the first bullet
		// until the list is empty.
		for (int i = 0; i < bullets.Count; i++, i--)
		{
			Destroy(bullets[i].gameObject);
			bullets.RemoveAt(i);
		}

		OnFinished();
	}

	public override void OnDeActivated()
	{
	}
}
