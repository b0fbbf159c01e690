/*
 * Shows one animated bracelet slot per point of luck and tints the lit slots when luck or bad luck
 * is applied. OnUpdateLuck rebuilds which slots are visible. The apply handlers colour them green
 * or red, and ResetColor turns them back to white after a second.
 */
using UnityEngine;

public class LuckBracelet : MonoBehaviour
{
	public  Animation2D[] luckLootSlots;
	private int currentLuck;
	public Color unluckyColor=Color.red;
	public Color luckyColor=Color.green;
	private bool isBusy;
	
	void Awake ()
	{
		SceneUtils.FindObject<PlayerLuckComponent>().AddEventListener(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void OnUpdateLuck(int luck)
	{
		isBusy=true;
		ResetColor();
		currentLuck=luck;
		// Every slot is stopped and hidden first, so a drop in luck clears the slots above the new
		// value.
		for(int i=0;i<luckLootSlots.Length;i++)
		{
			luckLootSlots[i].Stop();
			luckLootSlots[i].Hide();
		}
		// Only the first currentLuck slots are shown; zero or negative luck leaves every slot
		// hidden.
		for(int i=0;i<currentLuck;i++)
		{
			luckLootSlots[i].Show();
			luckLootSlots[i].Play(true,false,false);
		}
		isBusy=false;
	}
	
	public void OnLuckApplied(LuckObject luckObject)
	{
		if(!isBusy){
			isBusy=true;
			for(int i=0;i<currentLuck;i++)
			{
				luckLootSlots[i].outputRenderer.color=luckyColor;
				luckLootSlots[i].Show();
				luckLootSlots[i].Play(true,false,false);
				// This schedules one ResetColor per slot. ResetColor cancels all pending calls as
				// its first step, so the colours reset once after a second.
				Invoke("ResetColor",1);
			}	
			isBusy=false;
		}
	}
	
	public void OnUnLuckApplied(LuckObject luckObject)
	{
		if(!isBusy){
			isBusy=true;
			for(int i=0;i<currentLuck;i++)
			{
				luckLootSlots[i].outputRenderer.color=unluckyColor;
				luckLootSlots[i].Show();
				luckLootSlots[i].Play(true,false,false);
				Invoke("ResetColor",1);
			}	
			isBusy=false;
		}
	}
	
	private void ResetColor()
	{
		CancelInvoke("ResetColor");
		for(int i=0;i<currentLuck;i++)
		{
			luckLootSlots[i].outputRenderer.color=Color.white;
		}
	}
}
