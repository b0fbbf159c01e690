/*
 * Trigger volume that deactivates an active Enemy on entry, and calls DeActivate on any
 * EnemyActivator that enters, whatever its state.
 */
using UnityEngine;

public class PlayerAIDeActivationBorder : MonoBehaviour {
	
	//Functions
	public void OnTriggerEnter (Collider coll) {
		
		Enemy enemy = coll.gameObject.GetComponent<Enemy>();
        EnemyActivator activator = coll.gameObject.GetComponent<EnemyActivator>();

		if(enemy && enemy.IsActivated()){
			enemy.Deactivate();
		}

        if(activator)
        {
            activator.DeActivate();
        }
	}
}
