/*
 * Flashes every child sprite white when luck is applied or red when bad luck is applied. The
 * sprites are enabled at once and turned off again after flashTimeout seconds.
 */
using UnityEngine;

public class LuckFlasher : MonoBehaviour
{
	private SpriteRenderer[] luckFlashes;
	private LuckComponent luckComponent;
	public float flashTimeout=0.5f;

	void Awake ()
	{
		// Sprites are collected once, and this object's own renderer is included. Sprites added
		// later never flash.
		luckFlashes=GetComponentsInChildren<SpriteRenderer>();
		luckComponent=SceneUtils.FindObject<PlayerLuckComponent>();
		luckComponent.AddEventListener(gameObject);
	}
	
	public void Start ()
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
	}
	
	public void OnLuckApplied(LuckObject luckObject){
		DoFlash(Color.white);
	}
	
	
	public void OnUnLuckApplied(LuckObject luckObject){
		DoFlash(Color.red);
	}
	
	/// <summary>
	/// Each flash restarts the timeout of StopFlash, which resets the colour to white and hides the
	/// sprites.
	/// </summary>
	public void DoFlash(Color flashColor){
		for(int i=0;i<luckFlashes.Length;i++){
			luckFlashes[i].color=flashColor;
			luckFlashes[i].enabled=true;
		}
		CancelInvoke("StopFlash");
		Invoke("StopFlash",flashTimeout);
	}
	
	private void StopFlash()
	{
		for(int i=0;i<luckFlashes.Length;i++){
			luckFlashes[i].color=Color.white;
			luckFlashes[i].enabled=false;
		}
	}
}
