using UnityEngine;

/// <summary>
/// A knife to pick up (sold in the shop): the player entering it gets it through KnifeThrowComponent.
/// </summary>
public class KnifeDrop : Loot
{
	public override void OnTriggerEnter(Collider coll)
	{
		KnifeThrowComponent knifeThrowComponent = coll.gameObject.GetComponent<KnifeThrowComponent>();
		if (knifeThrowComponent)
		{
			knifeThrowComponent.OnKnifePickedUp(gameObject);
		}
	}
}
