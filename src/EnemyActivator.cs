/*
 * Forwards Activate and DeActivate to the assigned enemy; enemyToActivate must be set.
 */
using UnityEngine;

public class EnemyActivator : MonoBehaviour
{
    public Enemy enemyToActivate;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void Activate()
    {
        enemyToActivate.Activate();
    }

    public void DeActivate()
    {
        enemyToActivate.Deactivate();
    }
}
