/*
 * Defines mission records and a persistent singleton that holds them and builds the path to their
 * data file. MissionList copies its constructor arguments one to one and starts every mission
 * hidden, with isShow false. On waking, MissionData keeps only the first instance alive across
 * scene loads and sets missionPath.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MissionList
{
    public string ID;
    public int UnlockLv; 
    public string Objective; 
    public int Weight; 
    public int Reward; 
    public string Element; 
    public string Action; 
    public int Great; 
    public int Good; 
    public int Bad;
    public float Time;
    public int CountShowDown;
    public bool isShow;

    public MissionList(string ID, int UnlockLv, string Objective, int Weight, int Reward, string Element, string Action, int Great, int Good, int Bad, float Time, int CountShowDown)
    {
        this.ID = ID; this.UnlockLv = UnlockLv; this.Objective = Objective; this.Weight = Weight; this.Reward = Reward; this.Element = Element;
        this.Action = Action; this.Great = Great; this.Good = Good; this.Bad = Bad; this.Time = Time; this.CountShowDown = CountShowDown;
        this.isShow = false;
    }
}

public class MissionData : MonoBehaviour
{

    public static MissionData instance { get; set; }       //singleton app
    string missionPath;


    public List<MissionList> missionList = new List<MissionList>();

    private string playerDataMission = "MissionList.txt";

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
        SetUpDataPath();
    }

    public void Start()
    {
    }

    public void SetUpDataPath()
    {
        // Resolves to MissionList.txt inside the platform's persistent data folder; it is set in
        // Awake, so it is ready before this object's Start.
        missionPath = System.IO.Path.Combine(Application.persistentDataPath, playerDataMission);
    }
}
