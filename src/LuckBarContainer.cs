/*
 * Listens to the player's luck and scales a bar to match. The bar uses unLuckColor below zero and
 * its original material colour otherwise, and the aura is told the new value.
 */
using UnityEngine;

public class LuckBarContainer : MonoBehaviour
{
	private Color luckColor;
	public float auraRendererTime = 0.2f;
	public Color unLuckColor;
	private GameObject luckBar;
	private LuckAura luckAura;
	private MeshRenderer luckMesh;
	private float luckBarOriginalXScale;
	
	void Awake ()
	{
		luckMesh = transform.Find("LuckBar").GetComponent<MeshRenderer>();
		luckColor = luckMesh.material.color;
		SceneUtils.FindObject<PlayerLuckComponent>().AddEventListener(gameObject);
		luckBar = transform.Find("LuckBar").gameObject;
		luckAura = luckBar.transform.Find("LuckAura").GetComponent<LuckAura>();
	}
	
	public void OnUpdateLuck(int luck)
	{
		if(luck<0){
			luckMesh.material.color = unLuckColor;
		}
		
		if(luck>=0){
			luckMesh.material.color = luckColor;
		}

		// The Mathf.Abs(0) terms add nothing, so the scale is luck/8. Luck 4 gives 0.5 and luck 8
		// gives 1. Negative luck gives a negative x scale, which mirrors the bar.
		float relativeLuckScale=(float)(luck + Mathf.Abs(0)) / (float)(Mathf.Abs(0) + 8);
		transform.localScale = new Vector3(relativeLuckScale,transform.localScale.y,transform.localScale.z);
		luckAura.OnShowAura(luck);
	}
}
