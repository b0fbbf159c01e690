/*
 * Trigger volume that wakes enemies on entry. An EnemyActivator with an inactive enemy takes
 * priority and ends the check; otherwise an inactive Enemy is activated directly.
 */
using UnityEngine;

public class PlayerAIActivationBorder : MonoBehaviour {


	//Functions
	public void OnTriggerEnter (Collider coll) {


        Enemy enemy = coll.gameObject.GetComponent<Enemy>();
        EnemyActivator activator = coll.gameObject.GetComponent<EnemyActivator>();

        if(activator && !activator.enemyToActivate.IsActivated())
        {
            activator.Activate();
            return;
        }

		if(enemy && !enemy.IsActivated()){
			enemy.Activate();
		}
	}
}
