using UnityEngine;

/// <summary>
/// Shows or hides the shield item icon, the Animation2D on its "shield" child.
/// </summary>
public class ShieldDisplay : MonoBehaviour {

	public void Hide () {
		transform.Find("shield").GetComponent<Animation2D>().Hide();
		transform.Find("shield").GetComponent<Animation2D>().Stop();
	}

	public void Show () {
		transform.Find("shield").GetComponent<Animation2D>().Show();
		transform.Find("shield").GetComponent<Animation2D>().Play(true, false, false);
	}
}
