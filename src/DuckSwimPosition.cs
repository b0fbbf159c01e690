/*
 * Marker whose two borders bound the patrol a village duck swims when it arrives at a target
 * carrying this component.
 */
using UnityEngine;

public class DuckSwimPosition : MonoBehaviour {
    public Transform leftBorder;
    public Transform rightBorder;

    public DuckSwimPosition()
    {

    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
