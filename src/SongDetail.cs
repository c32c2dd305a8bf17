/*
 * Fills the song page for one id from SongDataManager's catalogue and the scores and grades saved
 * in PlayerPrefs, and turns a class button press into GameManagerControl.SetSongClass. Awake ties
 * each button to its class name. OpenSongDetail sets isHardOpen and PlaySongClass reads it, so
 * Hard is refused until OpenSongDetail has run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The song's page. scoreTexts, gradeTexts and classButtons are in class order: Easy, Normal, Hard.
/// </summary>
public class SongDetail : MonoBehaviour {

    public static SongDetail instance { get; set; }

    public Text songNameText;
    public Text songSingerText;
    public Text songOriginalText;
    public Text songElementText;
    public Image songPosterImage;
    public List<Text> scoreTexts = new List<Text>();
    public List<Text> gradeTexts = new List<Text>();
    public List<Button> classButtons = new List<Button>();
    public GameObject hardLock;
    bool isHardOpen;

    string[] songClass = { "Easy", "Normal", "Hard" };

    void Awake()
    {
        instance = this;

        for (int i = 0; i < classButtons.Count; i++)
        {
            string _class = songClass[i];
            // _class is copied on each pass so each listener keeps its own class name; more than
            // three buttons would index past songClass.
            classButtons[i].onClick.AddListener(() => PlaySongClass(_class));
        }
    }

    public void OpenSongDetail(string _id)
    {
        // An id missing from songList gives null, and the next line then throws.
        SongList _song = SongDataManager.instance.songList.Find(item => item.IdSong == _id);
        songNameText.text = _song.songName;
        songSingerText.text = _song.songSinger;
        songOriginalText.text = _song.songOriginal;
        songElementText.text = _song.songElement;
        songPosterImage.sprite = _song.songPoster;

        for (int i = 0; i < songClass.Length; i++)
        {
            string _key = songClass[i] + "_" + _id;
            // For Hard and id 7 the key is Score_Hard_7; N0 shows 12345 as 12,345 with the current
            // culture's group separator.
            scoreTexts[i].text = PlayerPrefs.HasKey("Score_" + _key) ? PlayerPrefs.GetInt("Score_" + _key).ToString("N0") : "-";
            gradeTexts[i].text = PlayerPrefs.HasKey("Grade_" + _key) ? PlayerPrefs.GetString("Grade_" + _key) : "-";
        }

        // The rule that GameManagerControl.ShowNextClass announces: Normal at P, S or A opens Hard.
        string _normal = PlayerPrefs.GetString("Grade_Normal_" + _id);
        isHardOpen = _normal == "P" || _normal == "S" || _normal == "A" || PlayerPrefs.HasKey("Score_Hard_" + _id);
        hardLock.SetActive(!isHardOpen);
    }

    public void PlaySongClass(string _class)
    {
        if (_class == "Hard" && !isHardOpen)
        {
            return;
        }

        GameManagerControl.instance.SetSongClass(_class);
    }
}
