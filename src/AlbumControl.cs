using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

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

/// <summary>
/// The album page: entries holds one AlbumSetting an album, in albums order.
/// </summary>
public class AlbumControl : MonoBehaviour {

	public static AlbumControl instance { get; set; }

	public List<AlbumData> albums = new List<AlbumData> ();
	public List<AlbumSetting> entries = new List<AlbumSetting> ();
	public GameObject bigImagePanel;
	bool isChecked;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Each hero in unlockHeroID must be owned, at least at the level of the same index in
	/// unlockHeroLevel where one is given. Albums opened after the first check are announced.
	/// </summary>
	public void CheckUnlock()
	{
		for (int i = 0; i < albums.Count; i++)
		{
			AlbumData _album = albums[i];
			bool _unlock = true;
			for (int j = 0; j < _album.unlockHeroID.Count; j++)
			{
				float _level = j < _album.unlockHeroLevel.Count ? _album.unlockHeroLevel[j] : 0;
				if (!PlayerData.instance.ownHeroesList.Any(item => item.ID == _album.unlockHeroID[j] && item.Level >= _level))
				{
					_unlock = false;
				}
			}

			if (isChecked && _unlock && !_album.unlockAlbum)
			{
				GameManagerControl.instance.ShowNewAlubm();
			}

			_album.unlockAlbum = _unlock;
			entries[i].ImageOfAlbum(_album.spriteAlbum, _unlock);
		}

		isChecked = true;
	}

	public void OpenBigImage(Sprite _sprite)
	{
		bigImagePanel.SetActive(true);
		bigImagePanel.GetComponent<Image> ().sprite = _sprite;
	}
}
