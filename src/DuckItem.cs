using UnityEngine;

/// <summary>
/// Base for duck pickups; OnPickedUp does nothing by default.
/// </summary>
public class DuckItem : Loot
{
    public virtual void OnPickedUp()
    {

    }
}
