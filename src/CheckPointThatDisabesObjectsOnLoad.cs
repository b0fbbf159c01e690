/*
 * Checkpoint that, when the player is spawned at it, deactivates every object in
 * gameObjectsToDeActivate.
 */
using UnityEngine;

public class CheckPointThatDisabesObjectsOnLoad : CheckPoint
{
    public GameObject[] gameObjectsToDeActivate;

    public override void OnLoaded()
    {
        for (int i = 0; i < gameObjectsToDeActivate.Length; i++)
        {
            gameObjectsToDeActivate[i].SetActive(false);
        }
    }
}
