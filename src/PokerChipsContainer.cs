/*
 * Keeps the chips a player has bet. GetChipsValue sums each chip type's integer value, which gives
 * 0 for an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PokerChipsContainer : MonoBehaviour {

	public PokerChip pokerChipPrefab;
	private List<PokerChip> pokerChips;

	// Use this for initialization
	void Awake () {
		// Created in Awake so that AddPokerChip works even when it is called from another object's
		// Start.
		pokerChips = new List<PokerChip> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AddPokerChip(PokerChipType pokerChipType) {
		// Each chip is a new instance at the container's position and is not parented to it.
		PokerChip pokerChip = (PokerChip)(Instantiate(pokerChipPrefab,transform.position, Quaternion.identity));
		pokerChip.SetChipType (pokerChipType);
		pokerChips.Add (pokerChip);
	}

	public List<PokerChip> GetChips() {
		return this.pokerChips;
	}

	public int GetChipsValue() {
		int totalChipsValue = 0;
		foreach (PokerChip pokerChip in pokerChips) {
			totalChipsValue += (int)pokerChip.GetChipType ();
		}
		return totalChipsValue;
	}
		
	public void ResetPokerChips() {
		// Only the list is emptied; the chip GameObjects are not destroyed here.
		pokerChips.Clear ();
	}
}
