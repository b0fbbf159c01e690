using UnityEngine;

/// <summary>
/// Empty marker; VillageDuckCompanion collects all of them in Awake and picks one at random as its
/// next flight target.
/// </summary>
public class VillageFlyPosition : MonoBehaviour {


    public VillageFlyPosition()
    {

    }
	void Start () {
	
	}
	
	void Update () {

	}
}
