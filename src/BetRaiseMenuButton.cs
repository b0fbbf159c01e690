/*
 * Poker raise button. While the button is selected, horizontal input raises the amount by 5 or
 * lowers it by 10, with a 0.3s pause between steps. The amount is kept between the highest chip
 * value on the table and the player's total money. Initialize must run before
 * SetCurrentRaiseAmount, because it finds the text output.
 */
using UnityEngine;

public class BetRaiseMenuButton : PokerMenuButton
{
	public PokerPlayer pokerPlayer;
	private TextMesh betRaiseAmountOutput;
	private bool isSelected;
	private int currentRaiseAmount=0;
	private bool canSetRaiseAmount=true;
	
	public void Initialize(){
		if(betRaiseAmountOutput ==null){
			betRaiseAmountOutput = transform.Find ("BetRaiseAmount").GetComponent<TextMesh>();
			betRaiseAmountOutput.text="$0";
		}
	}

	public override void OnPressed(){
		// A press counts only when the raise is strictly above the table value. With 20 on the
		// table, 20 is ignored and 25 goes through.
		if(currentRaiseAmount>PokerRoundManager.highestPokerChipValueOnTable){
			base.OnPressed();
		}
	}
	
	private void Update(){
		if(isSelected){
			// The ResetRaising invoke clears this flag after 0.3s, so a held stick moves the
			// amount about three steps a second.
			if(canSetRaiseAmount){
				if(Input.GetAxis("Horizontal")>0){
					if(currentRaiseAmount<pokerPlayer.GetTotalMoneyAmount()){
						canSetRaiseAmount=false;
						SetCurrentRaiseAmount(currentRaiseAmount +5);
						
						// With a total of 52 and a raise of 50, the step gives 55, which is
						// clamped to 52.
						if(currentRaiseAmount>pokerPlayer.GetTotalMoneyAmount()){
							SetCurrentRaiseAmount(pokerPlayer.GetTotalMoneyAmount());
						}
						Invoke("ResetRaising",0.3f);
					}
				}else if(Input.GetAxis("Horizontal")<0){
					if(currentRaiseAmount>PokerRoundManager.highestPokerChipValueOnTable){
						canSetRaiseAmount=false;
						SetCurrentRaiseAmount(currentRaiseAmount -10);
						
						// With 20 on the table and a raise of 25, stepping down gives 15, which is
						// lifted back to 20.
						if(currentRaiseAmount<PokerRoundManager.highestPokerChipValueOnTable){
							SetCurrentRaiseAmount(PokerRoundManager.highestPokerChipValueOnTable);
						}
						Invoke("ResetRaising",0.3f);
					}
				}
			}
		}
	}
	
	private void ResetRaising(){
		canSetRaiseAmount=true;
	}
	
	public void SetCurrentRaiseAmount(int newRaiseAmount){
		currentRaiseAmount=newRaiseAmount;
		betRaiseAmountOutput.text="$ "+newRaiseAmount;
	}
	
	public override void OnSelected(){
		base.OnSelected();
		isSelected=true;
	}
	
	public override void OnUnSelected(){
		base.OnUnSelected();
		isSelected=false;
	}
	
	public int GetCurrentRaiseAmount(){
		return currentRaiseAmount;
	}
}
