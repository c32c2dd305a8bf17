using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// The song catalogue and the charts of the chosen song; the first instance wins, as with
/// HeroesData. posters holds one DataProterList a song, in songList order.
/// </summary>
public class SongDataManager : MonoBehaviour {

    public static SongDataManager instance { get; set; }

    public List<SongList> songList = new List<SongList>();
    public List<SongSubList> songSubList = new List<SongSubList>();
    public AudioClip songForGamePlay;
    public List<DataProterList> posters = new List<DataProterList>();

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Reads Charts/<id>.json from the streaming assets: {"songSubList":[...]}, one entry a class.
    /// </summary>
    public void LoadSongNote(string _id)
    {
        songSubList.Clear();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Charts", _id + ".json")), this);
        songList.Where(item => item.IdSong == _id).ToList().ForEach(item => songForGamePlay = item.song);
    }

    public void ReCheckSongList()
    {
        for (int i = 0; i < songList.Count; i++)
        {
            SongList _song = songList[i];
            bool _open = _song.unlock || _song.unlockHeroID.All(_id => PlayerData.instance.ownHeroesList.Any(item => item.ID == _id));

            if (_open && !PlayerData.instance.unlockSongList.Contains(_song.IdSong))
            {
                PlayerData.instance.unlockSongList.Add(_song.IdSong);
                GameManagerControl.instance.ShowNewSong(_song.songName);
            }

            posters[i].InitPoster(_song.IdSong, _open, _song.songPoster);
        }
    }
}
