using UnityEngine;

/// <summary>
/// Empty behaviour with no logic yet; it only exists as a component.
/// </summary>
public class EnemyBattleAreaActivator : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
