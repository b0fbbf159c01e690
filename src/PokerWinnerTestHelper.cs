/*
 * Clones the prefab amount times, naming each clone with its zero-based index, and returns them in
 * creation order; zero or less yields an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PokerWinnerTestHelper{

    public static List<PokerPlayer> CreatePokerPlayers(int amount, PokerPlayer pokerPlayerPrefab){
        List<PokerPlayer> players = new List<PokerPlayer>();
        for (int  i = 0; i < amount; i++) {
            PokerPlayer newPlayer = UnityEngine.Object.Instantiate (pokerPlayerPrefab);
            newPlayer.name = "pokerplayer_test_" + i;
            players.Add (newPlayer);
        }
        return players;
    }
}
