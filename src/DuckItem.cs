using UnityEngine;

/// <summary>
/// Base for duck pickups; OnPickedUp does nothing by default. Dropped where the duck companion is,
/// it sends the duck to fetch it: a LuckCharm with RETRIEVELUCKCHARM, any other with RETRIEVE.
/// </summary>
public class DuckItem : Loot
{
    public override void OnDrop()
    {
        base.OnDrop();
        DuckCompanion duckCompanion = SceneUtils.FindObject<DuckCompanion>();
        if (duckCompanion)
        {
            duckCompanion.SwitchDuckActionAndSetFlyTarget(this is LuckCharm ? DuckActionType.RETRIEVELUCKCHARM : DuckActionType.RETRIEVE, gameObject);
        }
    }

    public virtual void OnPickedUp()
    {

    }
}
