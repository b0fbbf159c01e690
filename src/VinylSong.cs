using UnityEngine;

/// <summary>
/// A record's music with what the vinyl player shows of it: the track's name, its artist and the
/// record's colours (the centre colour also tints the record's label).
/// </summary>
public class VinylSong : SoundObject
{
	public string trackName;
	public string artistName;
	public Color vinylCoverColor;
	public Color vinylCenterColor;
}
