/*
 * Shows a prompt made of start text, end text and one input icon. The icon is the controller icon
 * when an Xbox controller is plugged in, otherwise the keyboard icon. Awake applies showOnAwake,
 * and the child references are looked up once and cached.
 */
using UnityEngine;

public class PressActionText : MonoBehaviour {

	public bool showOnAwake;
	private Transform xboxIcon;
	private Transform keyboardIcon;
	private bool isInitialized;

	private Transform startOfText;
	private Transform endOfText;
	
	public void Awake () {
		Initialize();
		if(showOnAwake){
			Show();
		}else{
			Hide();
		}
	}
	
	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	public void Show(){
		// Show and Hide also call Initialize, so they work even if another script calls them
		// before this object's Awake has run.
		Initialize();
		startOfText.active=true;
		endOfText.active=true;
		xboxIcon.active=ControllerRumbleComponent.IsXboxControllerPluggedIn();
		keyboardIcon.active=!ControllerRumbleComponent.IsXboxControllerPluggedIn();
	}
	
	public void Hide(){
		Initialize();
		startOfText.active=false;
		endOfText.active=false;
		xboxIcon.active=false;
		keyboardIcon.active=false;
	}
	
	private void Initialize(){
		if(!isInitialized){
			isInitialized=true;
			startOfText = transform.Find("StartOfText");
			endOfText = transform.Find("EndOfText");
			xboxIcon = transform.Find("XboxIcon");
			keyboardIcon = transform.Find("KeyboardIcon");
		}
	}
}
