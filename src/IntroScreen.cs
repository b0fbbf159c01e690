/*
 * Hides the cursor, then loads sceneToLoad timeout seconds after Start.
 */
using UnityEngine;

public class IntroScreen : MonoBehaviour
{
	public Scene sceneToLoad;
	public float timeout=0;
	
	// Use this for initialization
	void Start ()
	{
		Screen.showCursor=false;
		Invoke("LoadLevel",timeout);
	}
	
	private void LoadLevel()
	{
		Application.LoadLevel(sceneToLoad.ToString());		
	}
}
