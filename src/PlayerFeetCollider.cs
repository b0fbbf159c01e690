/*
 * A component with no behaviour; both methods are empty.
 */
using UnityEngine;

public class PlayerFeetCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
