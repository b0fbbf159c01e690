/*
 * Collects bet chips in the middle of the table and keeps a running money total shown as "$" text.
 * Chips arrive through PokerChip.MoveTo, which parents them under the object made by
 * CreatePokerChipsParent and then calls AddPokerChip. The total and the chip list are kept
 * separately, so DecrementTotalMoneyAmount changes only the total.
 */
using UnityEngine;
using System.Collections.Generic;

public class PokerMoneyPot : MonoBehaviour {

    public Transform pokerChipsParentPlaceHolder;
    private Vector3 originalPosition;

    private int totalMoneyAmount;
    private Transform pokerChipsParent;
	private TextMesh moneyInPotOutput;
    private List<PokerChip> pokerChips = new List<PokerChip>();

	// Use this for initialization
	void Start () {
		moneyInPotOutput = transform.Find ("MoneyAmountInPot").GetComponent<TextMesh> ();
        // Saved in Start so that ResetPosition can put the pot back after it has been moved.
        originalPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AddPokerChip(PokerChip pokerChip) {
		// A chip's money value is its type's integer value.
		totalMoneyAmount += (int)pokerChip.GetChipType ();
		moneyInPotOutput.text = "$" + totalMoneyAmount;
		pokerChips.Add (pokerChip);
	}

	public List<PokerChip> GetAllPokerChips() {
		return this.pokerChips;
	}

	public void ClearPokerChips() {
		// The chips go with their parent object, so CreatePokerChipsParent must run again before
		// chips are moved here.
		Destroy (pokerChipsParent.gameObject);
		this.pokerChips.Clear();
		this.totalMoneyAmount = 0;
		moneyInPotOutput.text = "$" + totalMoneyAmount;
	}

    public void ResetPosition() {
        this.transform.position = originalPosition;
    }

	public Transform GetPokerChipsParent() {
		return pokerChipsParent;
	}

	public void CreatePokerChipsParent() {
        // A new holder at the pot's position, parented to the pot. ClearPokerChips destroys it, so
        // this must run again before more chips arrive.
        this.pokerChipsParent = (Transform)(Instantiate(pokerChipsParentPlaceHolder, transform.position, Quaternion.identity));
        this.pokerChipsParent.parent = this.transform;
	}

	public int GetTotalPokerChipsValue() {
		return totalMoneyAmount;
	}

	public void DecrementTotalMoneyAmount(int decrementAmount) {
		this.totalMoneyAmount -= decrementAmount;
		moneyInPotOutput.text = "$" + totalMoneyAmount;
	}

}
