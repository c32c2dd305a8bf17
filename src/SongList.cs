/*
 * Serializable song data. SongNote is one timed row of a chart, with a value and a played flag for
 * each of six buttons. SongSubList groups a chart's notes, and SongList holds a song's display
 * data, clip and hero IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SongNote
{
    public string IdSong;
    public float SongTime;
    public float ButtonA;
    public bool isPlayedA = false;
    public float ButtonB;
    public bool isPlayedB = false;
    public float ButtonC;
    public bool isPlayedC = false;
    public float ButtonD;
    public bool isPlayedD = false;
    public float ButtonE;
    public bool isPlayedE = false;
    public float ButtonF;
    public bool isPlayedF = false;
    public bool isPlayed;

    public SongNote()
    {
    }

    /// <summary>
    /// Sets the time and six button values; every played flag stays false.
    /// </summary>
    public SongNote(string _IdSong,float _time, float _a, float _b, float _c, float _d, float _e, float _f)
    {
        IdSong = _IdSong;   
        SongTime = _time;
        ButtonA = _a;
        ButtonB = _b;
        ButtonC = _c;
        ButtonD = _d;
        ButtonE = _e;
        ButtonF = _f;
    }
}

[System.Serializable]
public class SongSubList
{
    public string IdSong;
    public string songName;
    public string songClass;
    /// <summary>
    /// Stored apart from songNote, so nothing here keeps it equal to songNote.Count.
    /// </summary>
    public int countNote;
    public List<SongNote> songNote = new List<SongNote>();
}

[System.Serializable]
public class SongList
{
    public string IdSong;
    public string songName;
    public string songSinger;
    public string songOriginal;
    public string songElement;
    public Sprite songPoster;
    public bool unlock;
    public AudioClip song;
    public List<string> unlockHeroID = new List<string>();
}
