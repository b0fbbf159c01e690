/*
 * Extra heart pickup: a Player entering raises MAX_HEALTH by one and grows the heart display to
 * match. It then saves at checkpoint 1 so the extra heart is stored, and destroys the pickup.
 */
using UnityEngine;

public class ExtraHeartDrop : DuckItem
{
    SpriteRenderer heartOverlay;
    
    void Awake()
    {
        heartOverlay = transform.Find("Overlay").GetComponent<SpriteRenderer>();
    }
    
    public override void OnTriggerEnter(Collider coll)
    {
        base.OnTriggerEnter(coll);

        Player player = coll.gameObject.GetComponent<Player>();

        if (player)
        {
            GameSettings.MAX_HEALTH += 1;
            SceneUtils.FindObject<HeartContainer>().ExpandHeartsTo(GameSettings.MAX_HEALTH);
            SceneUtils.FindObject<LuckyGameManager>().SaveCheckPoint(1);
            Destroy(gameObject);
        }
    }
}
