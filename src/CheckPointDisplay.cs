/*
 * Shows one less than the checkpoint number, floored at zero, so 3 shows 2 and 1 or 0 shows 0.
 */
using UnityEngine;

public class CheckPointDisplay : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetCheckPoint(int number)
	{
		int displayValue = number-1 > 0 ? number-1 : 0;
		GetComponent<TextMesh>().text=displayValue+string.Empty;
	}
}
