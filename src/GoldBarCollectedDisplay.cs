/*
 * Listens to the Player and shows a gold bar panel with the collected count for displayTime
 * seconds.
 */
using UnityEngine;

public class GoldBarCollectedDisplay : MonoBehaviour {

	public float displayTime =3;
	public TextMesh amountOfGoldBarsOutput;
	private Transform goldBarContent;
	
	// Use this for initialization
	void Awake () {
		goldBarContent =transform.Find("Content");
		// This registration is what routes OnGoldBarCollected calls here with the running total.
		SceneUtils.FindObject<Player>().AddEventListener(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnGoldBarCollected(int amountofGoldBarsCollected)
	{
		goldBarContent.active=true;
		goldBarContent.transform.Find("Goldbar").GetComponent<Animation2D>().Play(false,false,false);
		amountOfGoldBarsOutput.text=amountofGoldBarsCollected+string.Empty;
		CancelInvoke("Hide");
		Invoke("Hide",displayTime);
	}
	
	private void Hide()
	{
		goldBarContent.active=false;
	}
}
