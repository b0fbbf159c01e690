using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the shotgun item icon, the Animation2D on its "shotgun" child, with one shell for each use
/// left.
/// </summary>
public class ShotGunDisplay : MonoBehaviour {

	public List<SpriteRenderer> shells;

	public void Hide () {
		transform.Find("shotgun").GetComponent<Animation2D>().Hide();
		transform.Find("shotgun").GetComponent<Animation2D>().Stop();
		OnBulletShot(0);
	}

	/// <summary>
	/// A shown shotgun is a full one, so every shell is shown.
	/// </summary>
	public void Show () {
		transform.Find("shotgun").GetComponent<Animation2D>().Show();
		transform.Find("shotgun").GetComponent<Animation2D>().Play(true, false, false);
		OnBulletShot(shells.Count);
	}

	/// <summary>
	/// Shows the first usesLeft shells and hides the others.
	/// </summary>
	public void OnBulletShot (int usesLeft) {
		for (int i = 0; i < shells.Count; i++) {
			shells[i].enabled = i < usesLeft;
		}
	}
}
