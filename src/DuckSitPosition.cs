/*
 * Marker component: a village duck that arrives at a target carrying one sits there for sitTime.
 */
using UnityEngine;

public class DuckSitPosition : MonoBehaviour {

    public DuckSitPosition()
    {

    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
