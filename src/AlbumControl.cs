using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class AlbumData
{
	public string idAlbum;
    public Sprite spriteAlbum;
	public bool unlockAlbum;
	public List<string> unlockHeroID = new List<string> ();
	public List<float> unlockHeroLevel = new List<float> ();


	/// <summary>
	/// Only the ID is set; sprite, lock flag and lists keep their defaults.
	/// </summary>
	public AlbumData(string _id)
	{
		idAlbum = _id ;
	}

	
}

/// <summary>
/// Flat record holding six hero IDs as separate fields.
/// </summary>
[System.Serializable]
public class AlbumRawData
{
	public string idAlbum;
	public string unlockHeroID1;
	public string unlockHeroID2;
	public string unlockHeroID3;
	public string unlockHeroID4;
	public string unlockHeroID5;
	public string unlockHeroID6;
}
