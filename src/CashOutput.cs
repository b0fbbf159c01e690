/*
 * Shows the cash amount and flashes the cash text red, with a sound, when a purchase fails. The
 * original colours are captured in Awake and restored resetColorTimeout seconds after the last
 * failed attempt.
 */
using UnityEngine;

public class CashOutput : MonoBehaviour
{
	
	private Color originalCashAmountColor;
	private Color originalCashTextColor;
	
	private TextMesh cashAmountOutput;
	private TextMesh cashText;
	
	public float resetColorTimeout=0.5f;
	
	private SoundObject noCashSound;
	
	void Awake () {
		cashAmountOutput=transform.Find("CashAmount").GetComponent<TextMesh>();
		cashText=transform.Find("Cash").GetComponent<TextMesh>();
		
		originalCashAmountColor=cashAmountOutput.color;
		originalCashTextColor=cashText.color;
		
		noCashSound=transform.Find("NoCashSound").GetComponent<SoundObject>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnNotEnoughMoney()
	{
		cashAmountOutput.color=Color.red;
		cashText.color=Color.red;
		noCashSound.Play(true);
		
		// Cancelling first restarts the timer on repeated calls. Two failures 0.3s apart leave the
		// text red until 0.5s after the second one.
		CancelInvoke("ResetTextMeshes");
		Invoke("ResetTextMeshes",resetColorTimeout);
	}
	
	public void ResetTextMeshes()
	{
		cashAmountOutput.color=originalCashAmountColor;
		cashText.color=originalCashTextColor;
	}
	
	public void SetCashAmount(int amount)
	{
		transform.Find("CashAmount").GetComponent<TextMesh>().text=amount+string.Empty;
	}
}
