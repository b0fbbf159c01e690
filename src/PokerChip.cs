/*
 * Wraps one chip. Its type picks which child sprite is shown, and the type's integer value counts
 * as money. MoveTo hands the chip to a pot.
 */
using UnityEngine;

public class PokerChip : MonoBehaviour {

	private PokerChipType pokerChipType;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetChipType(PokerChipType pokerChipType) {
		this.pokerChipType = pokerChipType;
		transform.Find (pokerChipType.ToString ()).GetComponent<SpriteRenderer> ().enabled = true;
	}

	public PokerChipType GetChipType() {
		return this.pokerChipType;
	}

	public void MoveTo(PokerMoneyPot pokerMoneyPot) {
		// Parenting comes first so that the tween's local zero is the pot's chip parent. The pot
		// then adds the chip's value to its total.
		transform.parent = pokerMoneyPot.GetPokerChipsParent ();
		iTween.MoveTo (gameObject, new ITweenBuilder ().SetPosition (Vector3.zero).SetLocal (true).SetTime (1f).Build());
		pokerMoneyPot.AddPokerChip (this);
	}

}
