/*
 * Shows or hides the dynamite item icon by showing and playing, or hiding and stopping, the
 * Animation2D on its "dynamite" child.
 */
using UnityEngine;

public class DynamiteDisplay : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Hide()
	{
		transform.Find("dynamite").GetComponent<Animation2D>().Hide();
		transform.Find("dynamite").GetComponent<Animation2D>().Stop();
	}
	
	public void Show()
	{
		transform.Find("dynamite").GetComponent<Animation2D>().Show();
		transform.Find("dynamite").GetComponent<Animation2D>().Play(true,false,false);
	}
}
