/*
 * Runs the betting rounds of one poker hand and pays out the pot. ResetRound must come first: it
 * copies the players, picks a random starter and sets currentPlayer. The pre-flop, flop, turn and
 * river handlers then start play with currentPlayer. Each OnPlayerActionDone or OnPlayerFolded
 * call either passes the turn on or dispatches a finish message. The static
 * highestPokerChipValueOnTable is the bar that round end compares every player's chips against,
 * and every instance shares it. MoveAllMoney sweeps chips into the pot, and OnGameDone pays the
 * pot out.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PokerRoundManager : DispatchBehaviour {
    /// <summary>
    /// Raised by player actions, the big blind and OnChipsOnTable, and set back to zero by
    /// MoveAllMoney.
    /// </summary>
    public static int highestPokerChipValueOnTable = 0;

    public PokerMoneyPot pokerMoneyPot;

    /// <summary>
    /// A copy of the caller's list; folded players are removed from it.
    /// </summary>
    private List<PokerPlayer> pokerPlayersInRound;

    private PokerPlayer playerThatStartsRound;

    private PokerPlayer currentPlayer;

    private PokerRoundType pokerRoundType;

    void Awake() {
        
    }

    void Update() {
        
    }

    /// <summary>
    /// A null winner means a draw. The all-in branch pays the winner from the pot up to his all-in
    /// amount for each player in the round, as a side pot, and splits what is left of the pot evenly
    /// among the other players.
    /// </summary>
    public void OnGameDone(PokerPlayer winningPlayer) {
        if(winningPlayer) {
            if(winningPlayer.GetRoundInfo().IsGoingAllIn()) {
                Logger.Log("player going all in and bet amount is : "+winningPlayer.GetRoundInfo().GetAllInAmount());
                
                // Example: an all-in of 100 with three players in the round and a pot of 400 gives
                // a side pot of 300. With a pot of 250, the side pot is capped at 250.
                int sidePot = Mathf.Min(pokerMoneyPot.GetTotalPokerChipsValue(), winningPlayer.GetRoundInfo().GetAllInAmount() * pokerPlayersInRound.Count);
                pokerMoneyPot.DecrementTotalMoneyAmount(sidePot);
                winningPlayer.IncrementTotalMoneyAmount(sidePot);

                foreach(PokerPlayer pokerPlayer in pokerPlayersInRound) {
                    if(pokerPlayer!=winningPlayer) {
                        // Integer division drops any remainder. The pot value is read again on
                        // each pass after the side pot was taken out, and with only the
                        // winner left in the round the divisor is zero.
                        pokerPlayer.IncrementTotalMoneyAmount(pokerMoneyPot.GetTotalPokerChipsValue() / (pokerPlayersInRound.Count-1));
                    }
                }
            }else {
                Logger.Log("winner! won"+pokerMoneyPot.GetTotalPokerChipsValue());
                winningPlayer.IncrementTotalMoneyAmount(pokerMoneyPot.GetTotalPokerChipsValue()); 
            }
        
            // The pot object moves to the winner over one second. The tween's completion target is
            // this object, so OnWinningPlayerGotMoney clears and resets the pot only once the move
            // ends.
            iTween.MoveTo(
                pokerMoneyPot.gameObject, 
                new ITweenBuilder()
                .SetPosition(winningPlayer.transform.position)
                .SetTime(1f)
                .SetOnComplete("OnWinningPlayerGotMoney")
                .SetOnCompleteTarget(gameObject)
                .Build()
            );
        }else {
            Logger.Log("DRAW !");
            foreach(PokerPlayer pokerPlayer in pokerPlayersInRound) {
                // Integer division: a pot of 101 split between two gives each player 50, and the
                // pot is cleared right after this loop.
                pokerPlayer.IncrementTotalMoneyAmount(pokerMoneyPot.GetTotalPokerChipsValue() / pokerPlayersInRound.Count);
            }
            pokerMoneyPot.ClearPokerChips();
            pokerMoneyPot.ResetPosition();
        }
    }

    /// <summary>
    /// Reached by name through the tween's completion callback in OnGameDone.
    /// </summary>
    void OnWinningPlayerGotMoney() {
        pokerMoneyPot.ClearPokerChips();
        pokerMoneyPot.ResetPosition();
    }

    public void MoveAllMoney() {
        foreach(PokerPlayer pokerPlayer in pokerPlayersInRound) {
            pokerPlayer.GetPokerChips().ForEach((PokerChip pokerChip) => {
                pokerChip.MoveTo(pokerMoneyPot);
            });

            pokerPlayer.ResetPokerChips();
        }

        // Zeroing the shared value lets the next betting round measure bets from nothing.
        highestPokerChipValueOnTable = 0;
    }

    public void ResetRound(List<PokerPlayer> pokerPlayersInRound) {
        // Copying means a fold that removes a player here leaves the caller's list intact.
        this.pokerPlayersInRound = new List<PokerPlayer>();
        this.pokerPlayersInRound.AddRange(pokerPlayersInRound);

        pokerPlayersInRound.ForEach((PokerPlayer pokerPlayerInRound) => {
            pokerPlayerInRound.AddEventListener(gameObject);
        });
        this.pokerPlayersInRound.ForEach((PokerPlayer pokerPlayer) => {
            pokerPlayer.ResetPlayer();
        });

        pokerMoneyPot.CreatePokerChipsParent();
        
        // Random.Range with integers excludes the upper bound, so the index runs from 0 to
        // Count-1.
        int randomStartNumber = UnityEngine.Random.Range(0, pokerPlayersInRound.Count);
        playerThatStartsRound = pokerPlayersInRound[randomStartNumber];
        playerThatStartsRound.GetRoundInfo().SetFirstInRound(true);
        currentPlayer = playerThatStartsRound;
    }

    /// <summary>
    /// With players A, B, C and A chosen as starter, A posts the small blind, B the big blind, and
    /// C acts first.
    /// </summary>
    public void OnPreFlopRound() {
        pokerRoundType = PokerRoundType.PREFLOP;

        DecideSmallBlind();
        DecideBigBlind();

        currentPlayer = ListUtils.NextTo(pokerPlayersInRound, currentPlayer);
        DoActionForCurrentPlayer();
    }

    public void OnFlopRound() {
        pokerRoundType = PokerRoundType.FLOP;
        pokerPlayersInRound.ForEach((PokerPlayer pokerPlayer) => {
            pokerPlayer.GetRoundInfo().ResetRoundInfo();
        });
        
        // currentPlayer here is playerThatStartsRound, since OnPlayerActionDone sets it back when
        // the prior round ends, so the same player leads each round.
        currentPlayer.GetRoundInfo().SetFirstInRound(true);
        DoActionForCurrentPlayer();
    }

    /// <summary>
    /// Same steps as OnFlopRound; only the round type differs.
    /// </summary>
    public void OnTurnRound() {
        pokerRoundType = PokerRoundType.TURN;
        pokerPlayersInRound.ForEach((PokerPlayer pokerPlayer) => {
            pokerPlayer.GetRoundInfo().ResetRoundInfo();
        });
        
        currentPlayer.GetRoundInfo().SetFirstInRound(true);
        DoActionForCurrentPlayer();
    }

    /// <summary>
    /// Same steps as OnFlopRound; only the round type differs.
    /// </summary>
    public void OnRiverRound() {
        pokerRoundType = PokerRoundType.RIVER;
        pokerPlayersInRound.ForEach((PokerPlayer pokerPlayer) => {
            pokerPlayer.GetRoundInfo().ResetRoundInfo();
        });

        currentPlayer.GetRoundInfo().SetFirstInRound(true);
        DoActionForCurrentPlayer();
    }

    void DoActionForCurrentPlayer() {
        // Marks the acting player in red; OnPlayerActionDone sets it back to white unless the
        // player folded.
        currentPlayer.GetNameOutput().color = Color.red;
        currentPlayer.DoActionForRoundType(pokerRoundType);
    }

    public void OnPlayerActionDone(PokerPlayer pokerPlayer) {
        if(!pokerPlayer.HasFolded()) {
            pokerPlayer.GetNameOutput().color = Color.white;
        }

        if(pokerPlayer.GetChipsValue() > highestPokerChipValueOnTable) {
            highestPokerChipValueOnTable = pokerPlayer.GetChipsValue();
        }

        // Folded players are no longer in the list, so their chips do not block this check.
        bool noNewChipsAdded = pokerPlayersInRound.TrueForAll((PokerPlayer pokerPlayerInRound) => {
            return pokerPlayerInRound.GetChipsValue() == highestPokerChipValueOnTable;
        });

        bool playersGotAction = pokerPlayersInRound.TrueForAll((PokerPlayer pokerPlayerInRound) => {
            return pokerPlayerInRound.GetRoundInfo().HasDoneAction();
        });

        bool anyPlayerGoingAllIn = false;
        foreach(PokerPlayer pokerPlayerInRound in pokerPlayersInRound) {
            if(pokerPlayerInRound.GetRoundInfo().IsGoingAllIn()) {
                anyPlayerGoingAllIn = true;
                break;
            }
        }

        // Example: highest is 50 and everyone has acted, holding 50, 50 and 20. noNewChipsAdded is
        // false, so play moves on until the 20 is matched or someone goes all in.
        if((anyPlayerGoingAllIn || noNewChipsAdded) && playersGotAction) {
            Logger.Log("round done");
            // Resetting to the starter makes the next round's handler begin with that player.
            currentPlayer = playerThatStartsRound;
            DispatchMessage("OnRoundFinished", null);
        }else {
            // After a fold, currentPlayer already points past the folded player, who is gone from
            // the list, so it is left as it is.
            if(!pokerPlayer.HasFolded()) {
                currentPlayer = ListUtils.NextTo(pokerPlayersInRound, pokerPlayer);
            }
            DoActionForCurrentPlayer();
        }
    }

    public void OnPlayerFolded(PokerPlayer pokerPlayer) {
        pokerPlayer.GetNameOutput().color = Color.black;     
        //remove potential chips on the table
        pokerPlayer.GetPokerChips().ForEach((PokerChip pokerChip) => {
            pokerChip.MoveTo(pokerMoneyPot);
        });
        pokerPlayer.GetPokerChips().Clear();
        //flip poker cards
        pokerPlayer.GetPokerCards().ForEach((PokerCard pokerCard) => {
            pokerCard.Flip();
        });

        //remove player from player list and continue playing until winner is found

        currentPlayer = ListUtils.PreviousOf(pokerPlayersInRound, pokerPlayer);
        // The previous player must be found before removal, since the folder cannot be looked up
        // afterwards. With A, B, C and B folding, A is found, B is removed, and C becomes current.
        pokerPlayersInRound.Remove(pokerPlayer);
        currentPlayer = ListUtils.NextTo(pokerPlayersInRound, currentPlayer);
        
        if(pokerPlayersInRound.Count == 1) {
            // The last remaining player wins without a showdown and is sent as the message
            // payload.
            DispatchMessage("OnWinnerFoundAfterFold", currentPlayer);
        }else {
            // If the folder led the round, the lead passes to the next player, so the round end
            // returns to someone still playing.
            if(pokerPlayer.GetRoundInfo().IsFirstInRound()) {
                pokerPlayer.GetRoundInfo().SetFirstInRound(false);
                playerThatStartsRound = currentPlayer;
                playerThatStartsRound.GetRoundInfo().SetFirstInRound(true);
            }
            // The folder is no longer in the list; currentPlayer, the player after it, acts next.
            OnPlayerActionDone(pokerPlayer);
        }
    }

    public List<PokerPlayer> GetPlayersInRound() {
        // Returns the internal list itself, so a caller that changes it changes this round.
        return pokerPlayersInRound;
    }

    void DecideSmallBlind() {
        // currentPlayer is the random starter at this point, so the starter posts the small blind.
        currentPlayer.SetSmallBlind(true);
    }

    void DecideBigBlind() {
        currentPlayer = ListUtils.NextTo(pokerPlayersInRound, currentPlayer);
        currentPlayer.SetBigBlind(true);
        
        // Read after SetBigBlind; this is the chip value the others are compared against at round
        // end.
        highestPokerChipValueOnTable = currentPlayer.GetChipsValue();
    }

    public void OnChipsOnTable(int chipsValue) {
        // Only raises the shared value, never lowers it.
        if(chipsValue > highestPokerChipValueOnTable) {
            highestPokerChipValueOnTable = chipsValue;
        }
    }
}
