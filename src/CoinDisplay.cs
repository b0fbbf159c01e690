/*
 * Briefly shows one face of a coin. Show enables the heads or tails sprite, and Hide turns both
 * off after showTime seconds.
 */
using UnityEngine;

public class CoinDisplay : MonoBehaviour
{
	private SpriteRenderer heads;
	private SpriteRenderer tails;
	
	// Use this for initialization
	void Start ()
	{
		heads = transform.Find("Heads").GetComponent<SpriteRenderer>();
		tails = transform.Find("Tails").GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void Show(bool showHeads,float showTime)
	{
		if(showHeads){
			heads.enabled=true;
		}else{
			tails.enabled=true;
		}
		Invoke("Hide",showTime);
	}
	
	private void Hide(){
		heads.enabled=false;
		tails.enabled=false;
	}
}
