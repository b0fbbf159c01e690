/*
 * Fades every listed FadingAudio out at fadeSpeed, or activates each one and fades it in. Without
 * waitForFading the step ends at once. With it, only the first list entry is listened to, and the
 * step ends when that entry reports OnFadedOut or OnFadedIn.
 */
using UnityEngine;
using System.Collections.Generic;

public class FadeMusicCutSceneComponent : CutSceneComponent {

	public bool waitForFading = false;
	public List<FadingAudio> soundsToFade;
	public float fadeSpeed = 0.2f;
	public bool fadeOut = true;
	// Use this for initialization
	void Awake () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public override void OnActivated () {
		if (this.fadeOut) {
			this.soundsToFade.ForEach((FadingAudio soundToFade) => {
				soundToFade.FadeOut(this.fadeSpeed);
			});
		} else {
			foreach (FadingAudio fadingAudio in this.soundsToFade) {
				fadingAudio.active = true;
				fadingAudio.FadeIn(this.fadeSpeed);
			}
		}

		if (!this.waitForFading) {
			this.DeActivate();
		} else {
			// Needs at least one sound; only the first entry's fade decides when the step ends.
			this.soundsToFade[0].AddEventListener(this.gameObject);
		}
	}

	public void OnFadedOut (FadingAudio fadingAudio) {
		fadingAudio.RemoveEventListener(this.gameObject);
		if (this.waitForFading) {
			this.DeActivate();
		}
	}

	public void OnFadedIn (FadingAudio fadingAudio) {
		fadingAudio.RemoveEventListener(this.gameObject);
		if (this.waitForFading) {
			this.DeActivate();
		}
	}
	
}
