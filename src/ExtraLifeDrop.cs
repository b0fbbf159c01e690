/*
 * Extra life pickup: a Player entering raises MAX_LIVES by one, hands the pickup to PickupLife and
 * saves at checkpoint 1, which stores the extra life.
 */
using UnityEngine;

public class ExtraLifeDrop : DuckItem
{
    void Awake()
    {

    }

    public override void OnTriggerEnter(Collider coll)
    {
        base.OnTriggerEnter(coll);

        Player player = coll.gameObject.GetComponent<Player>();

        if (player)
        {
            GameSettings.MAX_LIVES += 1;
            player.PickupLife(gameObject);
            SceneUtils.FindObject<LuckyGameManager>().SaveCheckPoint(1);
        }
    }
}
