using UnityEngine;

/// <summary>
/// The box the vinyl player shows for a while on each track switch: the track's name, its artist
/// and the record in its colours.
/// </summary>
public class TrackDisplay : SimpleTutorialComponent
{
	public TextMesh trackNameText;
	public TextMesh artistNameText;
	public SpriteRenderer vinylCover;
	public SpriteRenderer vinylCenter;

	public void SetInfo(string trackName, string artistName, Color vinylCoverColor, Color vinylCenterColor)
	{
		trackNameText.text = trackName;
		artistNameText.text = artistName;
		vinylCover.color = vinylCoverColor;
		vinylCenter.color = vinylCenterColor;
	}
}
