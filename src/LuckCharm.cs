using UnityEngine;

/// <summary>
/// The charm a boss drops for the duck to fetch. It rests on normalCollider, which the duck
/// switches off when it grabs the charm.
/// </summary>
public class LuckCharm : DuckItem
{
	public Collider normalCollider;
}
