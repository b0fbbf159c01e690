/*
 * Loads sceneToLoad on the first menu_select press. busy stops later presses from starting the
 * load again.
 */
using UnityEngine;

public class ControlsScene : MonoBehaviour
{
	public Scene sceneToLoad;
	private bool busy;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(Input.GetButtonDown("menu_select") && !busy){
				busy=true;
				Application.LoadLevel(sceneToLoad.ToString());
			}
	}
}
