using UnityEngine;

/// <summary>
/// Throws its object in an arc that reaches the target after flyTime seconds.
/// </summary>
public class ThrowInArcComponent : MonoBehaviour {

	public float flyTime = 1;

	/// <summary>
	/// From dy = vy*t + g*t²/2: with dy=0, g=-9.81 and flyTime=1, vy is 4.905. The target is where
	/// it is now; the arc does not follow it.
	/// </summary>
	public void DoThrow (Transform target) {
		Vector3 distance = target.position - transform.position;
		rigidbody.velocity = new Vector3(distance.x / flyTime, (distance.y - 0.5f * Physics.gravity.y * flyTime * flyTime) / flyTime);
	}
}
