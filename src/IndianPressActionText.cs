/*
 * Shows a button prompt with an optional background. It displays the controller icon if an Xbox
 * controller is plugged in, or the keyboard icon otherwise. Child lookups happen once in
 * Initialize, which Awake runs before showing or hiding according to showOnAwake.
 */
using UnityEngine;

public class IndianPressActionText : MonoBehaviour {

	public bool showOnAwake;
	private Transform xboxIcon;
	private Transform keyboardIcon;
	private bool isInitialized;

	private Transform startOfText;
	private Transform endOfText;
	private SpriteRenderer textBoxBackgroundSprite;
	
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
		// The background is found only when a "Background" child exists, so it may be null.
		if(textBoxBackgroundSprite){
			textBoxBackgroundSprite.active=true;
		}
		// The controller check runs on every Show, so the icon follows the input device in use at
		// that moment.
		xboxIcon.active=ControllerRumbleComponent.IsXboxControllerPluggedIn();
		keyboardIcon.active=!ControllerRumbleComponent.IsXboxControllerPluggedIn();
	}
	
	public void Hide(){
		xboxIcon.active=false;
		keyboardIcon.active=false;
		if(textBoxBackgroundSprite){
			textBoxBackgroundSprite.active=false;
		}
	}
	
	private void Initialize(){
		if(!isInitialized){
			isInitialized=true;
			if(transform.Find("Background")){
				textBoxBackgroundSprite = transform.Find("Background").GetComponent<SpriteRenderer>();
			}
			xboxIcon = transform.Find("XboxIcon");
			keyboardIcon = transform.Find("KeyboardIcon");
		}
	}
}
