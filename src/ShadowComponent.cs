using UnityEngine;
using System.Collections.Generic;

public class ShadowComponent : MonoBehaviour {

	protected Transform shadowAnimationTransform;
	protected List<Animation2D> shadowAnimations;

	// Use this for initialization
	void Start () {
		this.shadowAnimationTransform = this.transform.Find("ShadowAnimations");
	}
	
	// Update is called once per frame
	void Update () {
			
	}

	/// <summary>
	/// A shadow offset pointing downward and longer than one unit is shrunk to unit length, so the
	/// shadow never drifts more than one unit below.
	/// </summary>
	public void SetShadowDistance (Vector3 shadowDistance) {
		if (shadowDistance.y < 0 && shadowDistance.magnitude > 1) {
			shadowDistance.Normalize();
		}
		SetShadowPosition(this.transform.position + shadowDistance);
	}

	/// <summary>
	/// Keeps the shadow's own z so its draw depth is unaffected by the caster's position.
	/// </summary>
	public void SetShadowPosition (Vector3 newPosition) {
		this.shadowAnimationTransform.position = new Vector3(newPosition.x, newPosition.y, this.shadowAnimationTransform.position.z);
	}

	/// <summary>
	/// Works only after DisplayShadow has filled shadowAnimations; before that the list is null.
	/// </summary>
	public void SetAlpha (float newAlpha) {
		foreach (Animation2D shadowAnimation in this.shadowAnimations) {
			Color color = shadowAnimation.GetColor();
			color.a =  newAlpha;
			shadowAnimation.SetColor(color);
		}
	}

	public void DisplayShadow () {
		this.shadowAnimationTransform.active = true;
		if (this.shadowAnimations == null) {
			// The animations are collected once, on the first display, and reused after that.
			this.shadowAnimations = new List<Animation2D> (this.shadowAnimationTransform.GetComponentsInChildren<Animation2D>());
		}
	}

	public void HideShadow () {
		this.shadowAnimationTransform.active = false;
	}

	public Transform GetShadowAnimation () {
		return this.shadowAnimationTransform;
	}

}
