/*
 * Enables either the XboxButton or the KeyboardButton child, depending on whether an Xbox
 * controller is plugged in.
 */
using UnityEngine;

public class DisplayXboxOrKeyboardButton : MonoBehaviour {
	
	public  bool displayOnAwake;

	// Use this for initialization
	void Awake () {
		if(displayOnAwake){
			// Hiding both first means only the matching button stays visible.
			Hide();
			Show();
		}
	}
	
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void Show(){
		if(ControllerRumbleComponent.IsXboxControllerPluggedIn()){
			transform.Find("XboxButton").active=true;
		}else{
			transform.Find("KeyboardButton").active=true;	
		}	
	}
	
	public void Hide(){
		transform.Find("KeyboardButton").active=false;
		transform.Find("XboxButton").active=false;
	}
}
