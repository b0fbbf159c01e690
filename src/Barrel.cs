using UnityEngine;

/// <summary>
/// Absorbs bullets, but only once its linked enemy is activated.
/// </summary>
public class Barrel : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

    public void OnTriggerEnter(Collider coll)
    {
        if (GetComponent<EnemyActivator>().enemyToActivate.IsActivated())
        {
            var bullet = coll.gameObject.GetComponent<Bullet>();
            if (bullet)
            {
                GameObject.Destroy(bullet.gameObject);
            }
        }
    }
}
