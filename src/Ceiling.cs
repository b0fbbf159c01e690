using UnityEngine;

/// <summary>
/// Marker component; its presence on a collider is what matters.
/// </summary>
public class Ceiling : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
