/*
 * Awake creates one gold bar prefab for each collected bar, at the matching entry of
 * goldBarPositions.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldBarsSpawner : MonoBehaviour {
	
	public GoldBar goldBarPrefab;
	public List<Transform> goldBarPositions;
	
	public void Awake () {
		SaveDataCollection saveDataCollection = SaveUtils.LoadData();
		
		// With 5 collected bars, positions 0 to 4 are used, so the list needs at least as many
		// entries.
		for(int i = 0; i < SaveUtils.LoadGoldBarsCollected(); i++) {
			Instantiate(goldBarPrefab, goldBarPositions[i].position, Quaternion.identity);
		}
	}
}
