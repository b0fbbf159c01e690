/*
 * Behaviorless marker component; Sean.GetWheels collects these from children.
 */
using UnityEngine;

public class StageCoachWheel : MonoBehaviour {

	private void Start() {
	}

	private void Update() {
	}

}
