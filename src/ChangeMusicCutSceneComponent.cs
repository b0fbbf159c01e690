using UnityEngine;
using System.Collections.Generic;

public class ChangeMusicCutSceneComponent : CutSceneComponent {
	public List<SoundObject> newMusic;
	public List<SoundObject> oldMusic;

	// Use this for initialization
	void Awake () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Swaps from the old music list to the new one and ends the step at once.
	/// </summary>
	public override void OnActivated () {
		SoundUtils.SwapBackgroundMusic(this.oldMusic, this.newMusic, true);
		this.DeActivate();
	}
}
