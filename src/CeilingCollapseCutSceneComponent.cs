/*
 * Shows the ceiling object, plays a looping shake sound and rumbles the controller. It also
 * repeats a camera shake every cameraShakeTimeout seconds until the step ends after
 * totalCameraShakeTime. Deactivation stops the sound and the shake loop.
 */
using UnityEngine;

public class CeilingCollapseCutSceneComponent : CutSceneComponent {

	public GameObject ceilingGameObject;
	public Vector2 cameraShakeAmount;
	public float vibrateStrength = 0.7f;
	public float totalCameraShakeTime = 2f;
	public float cameraShakeTimeout = 0.5f;

	private SoundObject shakeSound;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void OnActivated () {
		this.shakeSound = this.transform.Find("OnShakeSound").GetComponent<SoundObject>();
		this.ceilingGameObject.active = true;
		this.shakeSound.Play(true);
		SceneUtils.FindObject<ControllerRumbleComponent>().DoVibrate(this.totalCameraShakeTime, this.vibrateStrength);
		this.DoCameraShake();
		Invoke("DeActivate", this.totalCameraShakeTime);
	}

	/// <summary>
	/// Reschedules itself, so with the defaults of 2 and 0.5 seconds it shakes about four times
	/// before the loop is cancelled.
	/// </summary>
	private void DoCameraShake () {
		SceneUtils.FindObject<CameraShaker>().ShakeCamera(this.cameraShakeAmount, false);
		Invoke("DoCameraShake", this.cameraShakeTimeout);
	}
	
	public override void OnDeActivated () {
		this.shakeSound.Stop();
		this.CancelInvoke("DoCameraShake");
		this.OnFinished();
	}

}
