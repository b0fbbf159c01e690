/*
 * Shows the lives count and animates a pickup. The text turns yellow, shows one more life a second
 * later, and gets its original colour back after another second.
 */
using UnityEngine;

public class LivesContainer : MonoBehaviour
{
	private int livesLeft;
	private Color originalLivesTextColor;
	public  void Start ()
	{originalLivesTextColor=GetComponentInChildren<TextMesh>().color;
	}
	
	// Update is called once per frame
	public  void Update ()
	{
		
	}
	
	public void SetLives(int livesAmount)
	{
		livesLeft=livesAmount;
		GetComponentInChildren<TextMesh>().text=livesAmount+string.Empty;
	}
	
	public void OnLifePickedUp()
	{
		GetComponentInChildren<TextMesh>().color=Color.yellow;
		// With livesLeft 3, the text shows 4 after one second. livesLeft itself stays 3, so only a
		// later SetLives changes the stored value.
		Invoke("IncrementLives",1);
	}
	
	private void IncrementLives()
	{
		GetComponentInChildren<TextMesh>().text=(livesLeft+1)+string.Empty;
		Invoke("ResetLiveIncrementColor",1);
	}
	
	private void ResetLiveIncrementColor(){
		GetComponentInChildren<TextMesh>().color=originalLivesTextColor;
	}
}
