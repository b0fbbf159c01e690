/*
 * Shows or hides the knife item icon by driving the Animation2D on its "knife" child, along with
 * the matching input prompt.
 */
using UnityEngine;

public class KnifeDisplay : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void Hide()
	{
		// The prompt component is optional; without it only the knife animation changes.
		if(GetComponent<DisplayXboxOrKeyboardButton>()){
			GetComponent<DisplayXboxOrKeyboardButton>().Hide();
		}
		transform.Find("knife").GetComponent<Animation2D>().Hide();
		transform.Find("knife").GetComponent<Animation2D>().Stop();
	}
	
	public void Show()
	{
		if(GetComponent<DisplayXboxOrKeyboardButton>()){
			GetComponent<DisplayXboxOrKeyboardButton>().Show();
		}
		transform.Find("knife").GetComponent<Animation2D>().Show();
		transform.Find("knife").GetComponent<Animation2D>().Play(true,false,false);
	}
}
