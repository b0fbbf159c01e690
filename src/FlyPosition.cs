/*
 * Empty marker component; DuckFlyRandomly flies to the FlyPosition the player hands out.
 */
using UnityEngine;

public class FlyPosition : MonoBehaviour {

    public FlyPosition()
    {

    }

	public void Start () {
	
	}
	
	public void Update () {
	
	}
}
