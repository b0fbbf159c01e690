using UnityEngine;

/// <summary>
/// Throws a new dynamite at the target every two seconds for as long as the object lives.
/// </summary>
public class TestThrowGrenades : MonoBehaviour {

	public EnemyDynamite dynamite;
	public Transform target;

	// Use this for initialization
	void Start () {
		Invoke("DoThrow", 2f);
	}
	
	private void DoThrow(){
		EnemyDynamite newDynamite = (EnemyDynamite)Instantiate(dynamite, transform.position, Quaternion.identity);
		newDynamite.transform.parent = null;
		newDynamite.SetTarget(target);
		newDynamite.DoAction(null);

		// Rescheduling itself keeps the throw loop going indefinitely.
		Invoke("DoThrow", 2f);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
