/*
 * Zooms a 2D orthographic camera to zoomSize, either at once or through an iTween value tween over
 * zoomInTime seconds. While the step is active, FixedUpdate keeps the camera centred on
 * zoomTarget. Camera shaking is blocked until the zoom finishes. The step then ends zoomTimeout
 * seconds later and can snap the camera's local position back to zero.
 */
using UnityEngine;

public class CameraZoomCutSceneComponent : CutSceneComponent {

	public Camera cameraToUse2D;
	public Transform zoomTarget;

	public bool resetPostitionAfterZoom = false;
	public float zoomTimeout = 2f;
	public float zoomSize;
	public float zoomInTime = 2f;
	
	private Vector3 originalPosition;
	private float originalSize;
	
	// Use this for initialization
	void Awake () {
		this.originalSize = cameraToUse2D.orthographicSize;
		this.originalPosition = this.cameraToUse2D.transform.position;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		if (this.isActivated) {
			this.cameraToUse2D.transform.position = new Vector3(this.zoomTarget.position.x, this.zoomTarget.position.y, this.cameraToUse2D.transform.position.z);
		}

	}

	public override void OnActivated () {
		// Shaking is blocked during the zoom and turned back on when the zoom is done.
		SceneUtils.FindObject<CameraShaker>().canShakeCamera = false;
		// A zoomInTime of zero or less skips the tween and sets the size directly.
		if (this.zoomInTime <= 0) {
			this.cameraToUse2D.orthographicSize = this.zoomSize;	
			this.OnCameraZoomDone();
		} else {
			iTween.ValueTo(this.gameObject, new ITweenBuilder()
				.SetFromAndTo(this.cameraToUse2D.orthographicSize, this.zoomSize)
				.SetTime(this.zoomInTime)
				.SetOnCompleteTarget(this.gameObject)
				.SetOnComplete("OnCameraZoomDone")
				.SetOnUpdate("OnCameraZoomChanged")
				.Build());
		}
	}

	public void OnCameraZoomDone () {
		SceneUtils.FindObject<CameraShaker>().canShakeCamera = true;
		Invoke("DeActivate", this.zoomTimeout);
	}

	/// <summary>
	/// iTween calls this on every tween update with the interpolated orthographic size.
	/// </summary>
	public void OnCameraZoomChanged (float newZoomValue) {
		this.cameraToUse2D.orthographicSize = newZoomValue;
	}

	public override void OnDeActivated () {
		if (this.resetPostitionAfterZoom) {
			this.cameraToUse2D.transform.localPosition = Vector3.zero;
		}
		this.OnFinished();
	}

}
