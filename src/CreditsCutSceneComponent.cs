/*
 * Hides every credit TextMesh, then shows them one at a time every timeoutBetweenCredits seconds,
 * hiding the previous one each time. The step ends one interval after the last credit. With
 * useSound, each credit plays the child SoundObject at the same index.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreditsCutSceneComponent : CutSceneComponent {

	public bool useSound = true;
	public bool instantlyShowFirstCredit = false;
	public float timeoutBetweenCredits = 2f;
	public List<TextMesh> allCreditText;

	protected TextMesh currentCreditsDisplayed;
	protected int currentCreditIndex = 0;
	private SoundObject[] creditsShowSounds;

	public override void OnActivated () {
		if (this.useSound) {
			// Sounds are matched to credits by index, so there must be at least as many child
			// sounds as credits.
			this.creditsShowSounds = this.GetComponentsInChildren<SoundObject>();
		}
		this.allCreditText.ForEach((TextMesh creditText) => {
			creditText.active = false;
		});
		if (this.instantlyShowFirstCredit) {
			// Otherwise the first credit appears only after one full interval.
			this.ShowNextCreditText();
		} else {
			Invoke("ShowNextCreditText", this.timeoutBetweenCredits);
		}
	}

	private void ShowNextCreditText () {
		if (this.currentCreditIndex < this.allCreditText.Count) {
			if (this.currentCreditIndex > 0) {
				this.allCreditText[this.currentCreditIndex - 1].active = false;
			}
			if (this.useSound) {
				this.creditsShowSounds[this.currentCreditIndex].Play(true);
			}
			this.allCreditText[this.currentCreditIndex].active = true;
			this.currentCreditsDisplayed = this.allCreditText[this.currentCreditIndex];
			this.currentCreditIndex++;
			Invoke("ShowNextCreditText", this.timeoutBetweenCredits);
		} else {
			this.currentCreditsDisplayed = null;
			this.DeActivate();
		}
	}

	public override void OnDeActivated () {
		this.allCreditText.ForEach((TextMesh creditText) => {
			creditText.active = false;
		});
		this.OnFinished();
	}

}
