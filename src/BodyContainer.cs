using UnityEngine;

/// <summary>
/// The part of a body that turns (the child named BodyContainer). A ray from it along the way of
/// moving tells BodyControl when ground stands in the way.
/// </summary>
public class BodyContainer : MonoBehaviour {

	public float groundInFrontRayCastLength = 0.6f;

	public bool AssertIfGroundIsInFrontOfBody (float direction) {
		RaycastHit hit;
		return Physics.Raycast(transform.position, new Vector3(direction, 0, 0), out hit, groundInFrontRayCastLength) && hit.collider.GetComponent<Ground>();
	}
}
