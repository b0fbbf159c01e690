/*
 * Shows a mesh tinted by the sign of a luck value, then hides it after a timeout.
 */
using UnityEngine;

public class LuckAura : MonoBehaviour {

	public Color unLuckyColor;
	public float luckAuraTimeout = 1.0f;
	private Color luckyColor;

	private MeshRenderer meshRenderer;

	void Awake() {
		meshRenderer = GetComponent<MeshRenderer> ();
		luckyColor = meshRenderer.material.color;
	}

	public void OnShowAura(int luck) {
		// Cancelling first restarts the timeout on repeated calls, so an earlier call cannot hide
		// the aura early.
		CancelInvoke ("TurnOffAura");

		// Zero counts as lucky. The lucky colour is the material's colour at Awake.
		if (luck >= 0) {
			meshRenderer.material.color = luckyColor;
		} else {
			meshRenderer.material.color = unLuckyColor;
		}

		meshRenderer.enabled = true;
		Invoke ("TurnOffAura", luckAuraTimeout);
	}

	private void TurnOffAura() {
		meshRenderer.enabled = false;
	}
}
