/*
 * Detaches from its parent the first time the table is shown, then destroys itself destroyTimeout
 * seconds later (5 by default); later calls do nothing.
 */
using UnityEngine;

/**
 * Een eenvoudige fles die na ingame x seconden verdwijnt.
 */ 
public class TableBottle : MonoBehaviour
{
    private bool isDestroying;
    public float destroyTimeout = 5f;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void OnTableShown()
    {
        if ( !isDestroying )
        {
            isDestroying = true;
            Invoke( "DestroyBottle", destroyTimeout );
            transform.parent = null;
        }
    }

    private void DestroyBottle()
    {
        Destroy( gameObject );
    }
}
