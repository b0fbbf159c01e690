/*
 * A collectible vinyl record. While hidden it reacts only to a player bullet, which reveals it.
 * Otherwise, touching the player or a bullet dispatches OnVinylPickedUp with its number, pauses
 * background music, plays the preview and tweens to onPickupPosition over two seconds. When the
 * tween completes, DoDestroy resumes the music and destroys the object.
 */
using UnityEngine;

public class Vinyl : Loot {
	
	public Transform onPickupPosition;
	public string numberOfTheVinyl;
	
	public VinylSong song;
	
	private bool isHiddenVinyl;
	
	// Use this for initialization
	void Start () {
		transform.Find("Sprite/Overlay").GetComponent<SpriteRenderer>().color = song.vinylCenterColor;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnSpawned(){
		animation.Play();
	}
	
	public override void OnDrop(){
	}
	
	public override void OnTriggerEnter (Collider coll)
	{
		if(isHiddenVinyl){
			PlayerBullet playerBullet = coll.gameObject.GetComponent<PlayerBullet>();
			if(playerBullet){
				// Revealing does not pick the vinyl up; a later hit with the player or a bullet is
				// needed.
				SetAsHiddenVinyl(false);
			}
		}else{
			Player player = coll.gameObject.GetComponent<Player>();
			PlayerBullet bullet = coll.gameObject.GetComponent<PlayerBullet>();
			
			if(player || bullet){
				DispatchMessage("OnVinylPickedUp", numberOfTheVinyl);
				SoundUtils.SetSoundVolumeToSavedValue(SoundType.BG);
				
				foreach(SoundObject backgroundSound in SceneUtils.FindObject<LuckyGameManager>().backgroundMusics){
					backgroundSound.Pause();
				}
				
				transform.Find("Preview").GetComponent<SoundObject>().Play(true);
				
				// Turning the collider off before the tween stops further contacts from
				// dispatching the pickup again during the move.
				collider.enabled = false;
				
				iTween.MoveTo(
					gameObject,
					new ITweenBuilder().SetPosition(onPickupPosition.position).SetTime(2f).SetOnComplete("DoDestroy").SetOnCompleteTarget(gameObject).Build()
				);
			}
		}
	}
	
	public void SetAsHiddenVinyl(bool isHidden){
		isHiddenVinyl = isHidden;
		
		// Only the first SpriteRenderer found on this object or its children is toggled.
		GetComponentInChildren<SpriteRenderer>().enabled = !isHidden;
	}
	
	private void DoDestroy(){
		
		foreach(SoundObject backgroundSound in SceneUtils.FindObject<LuckyGameManager>().backgroundMusics){
			backgroundSound.Resume();
		}
		
		Destroy(gameObject);
	}
}
