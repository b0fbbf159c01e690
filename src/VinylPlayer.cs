/*
 * A village object that cycles background songs. availableSongs starts with currentSong and gains
 * a copy of the song of every vinyl whose name begins with a collected entry. The action steps
 * forward and the reload action steps back: the current song stops, the switch sound and new song
 * play, and its details show for trackDisplayTime seconds. Entering or leaving action range shows
 * or hides the next and previous prompts.
 */
using UnityEngine;
using System.Collections.Generic;

public class VinylPlayer : VillageActionObject {

	
	public TrackDisplay currentTrackNameBox;
	public float trackDisplayTime = 2f;
	
	public VinylSong currentSong;

	public List<Vinyl> allVinyls;
	
	private List<VinylSong> availableSongs;
	
	private SoundObject songChangeSound;
	
	public PressActionDisplay nextTrack;
	public PressActionDisplay previousTrack;
	
	private void Awake(){
		songChangeSound = transform.Find("SongSwitchSound").GetComponent<SoundObject>();
		availableSongs = new List<VinylSong>();
		// The starting song is always first, and collected songs follow in saved order, which sets
		// the cycling order.
		availableSongs.Add(currentSong);
		
		AddAllUnlockedVinyls();
	}
	
	public void AddNewVinylFromShop(VinylSong vinylSong){
		availableSongs.Add(vinylSong);
	}
	
	public void AddAllUnlockedVinyls(){
		string[] allCollectedVinyls = SaveUtils.LoadAllCollectedVinylsSplitted();
		
		if(allCollectedVinyls == null){return;}
		
		for(int j = 0; j < allCollectedVinyls.Length; j++){
			for(int i = 0; i < allVinyls.Count; i++){
				// Prefix matching means a vinyl matching several saved entries is added once per
				// match.
				if(allVinyls[i].name.StartsWith(allCollectedVinyls[j])){
					VinylSong vinylSong = (VinylSong)Instantiate(allVinyls[i].song, transform.position, Quaternion.identity);
					// Instantiate appends a clone suffix to names, so the prefab song's name is
					// copied back.
					vinylSong.name = allVinyls[i].song.name;
					availableSongs.Add(vinylSong);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void DoAction(){
		OnTrackSwitch(true);
	}
	
	public override void DoReloadAction(){
		OnTrackSwitch(false);
	}
	
	private void OnTrackSwitch(bool goToNextTrack){
		
		currentSong.Stop();
		
		songChangeSound.Play(true);
		
		VinylSong newSong = goToNextTrack ? ListUtils.NextTo<VinylSong>(availableSongs, currentSong) : ListUtils.PreviousOf<VinylSong>(availableSongs, currentSong);
		
		// newSong comes from availableSongs, so currentSong always stays a member of that list for
		// the next step.
		currentSong = newSong;
		
		currentSong.Play(true);
		
		currentTrackNameBox.SetInfo(newSong.trackName, newSong.artistName, newSong.vinylCoverColor, newSong.vinylCenterColor);
		currentTrackNameBox.ShowForTime(trackDisplayTime);
	}
	
	protected override void OnCanDoAction (PlayerVilageObjectActionComponent playerVillageObjectActionComponent)
	{
		base.OnCanDoAction (playerVillageObjectActionComponent);
		
		previousTrack.active = true;
		nextTrack.Show("Next track");
		previousTrack.Show("Previous track");
	}
	
	protected override void OnCannotDoAction (PlayerVilageObjectActionComponent playerVillageObjectActionComponent)
	{
		base.OnCannotDoAction (playerVillageObjectActionComponent);
		
		nextTrack.Hide();
		previousTrack.Hide();
		previousTrack.active = false;
	}   
}
