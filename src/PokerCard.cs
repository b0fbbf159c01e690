/*
 * Holds a card's suit and rank and turns them into visuals. Each setter renames the GameObject to
 * rank plus suit and enables the matching child sprite under CardFrontSides. Flip turns the card
 * over.
 */
using UnityEngine;

public class PokerCard : MonoBehaviour {

	public Suits suit;
	public PokerCardRanks rank;
	private bool isUsedInPair;

	private bool isInPlayerHand;


	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Flip() {
		// Adds 180 degrees about Y, so two flips bring the card back to its first rotation.
		transform.eulerAngles += new Vector3 (0, 180, 0);
	}

	public void SetRank(PokerCardRanks newRank) {
		this.rank = newRank;
		// The name is built from both fields, so it is only complete once SetSuit and SetRank have
		// both run.
		name = rank.ToString () + suit.ToString();
		// Ranks below Jack show their number as text and enable the plain Card sprite.
		if (newRank < PokerCardRanks.Jack) {
			transform.Find ("Rank").GetComponent<TextMesh> ().text = ((int)newRank) + string.Empty;
			transform.Find ("CardFrontSides/Card").GetComponent<SpriteRenderer> ().enabled = true;
		} else {
			// Jack and above show the first letter of the rank name and enable the face sprite
			// named "Card-" plus that name.
			transform.Find ("Rank").GetComponent<TextMesh> ().text = newRank.ToString().Substring (0,1);
			transform.Find ("CardFrontSides/Card-" + newRank.ToString()).GetComponent<SpriteRenderer> ().enabled = true;
		}
	}

	public void SetSuit(Suits newSuit) {
		this.suit = newSuit;
		name = rank.ToString () + suit.ToString();
		// Other suits keep the prefab's rank color.
		if (newSuit == Suits.Diamonds || newSuit == Suits.Hearts) {
			transform.Find ("Rank").GetComponent<TextMesh> ().color = Color.red;
		}
		transform.Find ("CardFrontSides/Suits/" + newSuit.ToString()).GetComponent<SpriteRenderer> ().enabled = true;
	}

	public void SetInPlayerHand() {
		isInPlayerHand = true;
	}

	public void SetUsedInPair(bool isUsedInPair) {
		this.isUsedInPair = isUsedInPair;
	}

	public bool IsUsedInPair() {
		return this.isUsedInPair;
	}
}
