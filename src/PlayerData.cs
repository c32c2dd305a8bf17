/*
 * Holds the player's gold, owned heroes and unlocked songs in one persistent singleton, saved as
 * JSON under "GameData" through ObscuredPrefs. On Start, LoadGameData fills the fields from that
 * save. StartHeroesData then starts either the new-player spin or the game, copies owned hero
 * state onto the HeroesDataManager catalog and saves. PlayerHack and DeletAllData reset the data
 * and rebuild it through the same path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

[System.Serializable]
public class TeamHeroes
{
    public string ID;
    public float Level;
    public bool isSelect;
    public float timeStampShowDown;
    public string uniqueID;
    public double exp;
    public int level;
    public int onStage;


}
/// <summary>
/// One owned hero in the save; ID matches HeroesList entries, and slotIndex is numbered from 1 in
/// StartHeroesData only for a new player.
/// </summary>
[System.Serializable]
public class OwnHeroes
{
    public string ID;
    public float Level;
    public bool isSelect;
    public int slotIndex;

    public OwnHeroes(string _ID, float _level)
    {
        ID = _ID;
        Level = _level;
    }
}

[System.Serializable]
public class MissionDone
{
    public string missionId;
    public MissionDone(string _missionId)
    {
        missionId = _missionId;
    }
}

public class PlayerData : MonoBehaviour
{
    public static PlayerData instance { get; set; }
    /// <summary>
    /// Copied from GameManagerControl.d_Gold just before saving and back after loading; the manager
    /// holds the live value.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt playerGold;
    public List<OwnHeroes> ownHeroesList = new List<OwnHeroes>();
    public List<string> unlockSongList = new List<string>();

    void Awake()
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

    public void Start()
    {
        LoadGameData();
    }

    public void SaveDataGame()
    {
        playerGold = GameManagerControl.instance.d_Gold;

        // Serializes this whole component, so every public serializable field goes into the one
        // save string.
        string jsonItems = JsonUtility.ToJson(PlayerData.instance);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("GameData", jsonItems);
    }

    public void LoadGameData()
    {
        // StartHeroesData below always saves, so whether a save was there is taken first.
        bool _hadSave = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("GameData");
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("GameData"))
        {
            // Overwrites the fields in place on the existing instance.
            JsonUtility.FromJsonOverwrite(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("GameData"), PlayerData.instance);

            GameManagerControl.instance.d_Gold = playerGold;

            StartHeroesData();
        }
        else
        {
            StartHeroesData();
        }

        // The data-loss panel shows only when neither tutorial key exists and no save was found.
        if (PlayerPrefs.HasKey("Tutirual") || PlayerPrefs.HasKey("Tutorial"))
        {

        }
        else if (_hadSave == false)
        {
            GoogleAnalyticsV4.instance.LogEvent("Warning", "DeletAllData", "ShowUI", 1);

            GameManagerControl.instance.lossData.SetActive(true);
        }
    }

    public void StartHeroesData()
    {
        // An empty hero list marks a new player: the beginner spin starts, and a coroutine waits
        // for enough heroes before the tutorial.
        if (ownHeroesList.Count <= 0)
        {
            GameManagerControl.instance.SpinBeginner();

            for (int i = 0; i < ownHeroesList.Count; i++)
            {
                ownHeroesList[i].slotIndex = i + 1;
            }

            StartCoroutine(TutorialStart1());
        }
        else
        {
            GameManagerControl.instance.StartGameManager();

        }

        // Copies unlock, level and selection from each owned hero onto every catalog entry with
        // the same ID; IDs with no entry are skipped.
        for (int i = 0; i < ownHeroesList.Count; i++)
        {
            List<HeroesList> _heroesData = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesList[i].ID).ToList();
            _heroesData.ForEach(item => item.isUnlock = true);
            _heroesData.ForEach(item => item.Level = ownHeroesList[i].Level);
            _heroesData.ForEach(item => item.isSelect = ownHeroesList[i].isSelect);
        }

        GameManagerControl.instance.GetCharacterInToManager();

        // Saves on every call, even right after a load.
        SaveDataGame();
    }

    IEnumerator TutorialStart1()
    {
        while (true)
        {
            // Polls once per frame and starts the tutorial when the list holds six or more heroes.
            if (ownHeroesList.Count > 5)
            {
                TutorialGame.instance.TutorialStart1();
                break;
            }

            yield return null;
        }

    }

    /// <summary>
    /// Same catalog sync as StartHeroesData, without starting the game or saving.
    /// </summary>
    public void StartHeroesDataWhenSpin()
    {
        for (int i = 0; i < ownHeroesList.Count; i++)
        {
            List<HeroesList> _heroesData = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesList[i].ID).ToList();
            _heroesData.ForEach(item => item.isUnlock = true);
            _heroesData.ForEach(item => item.Level = ownHeroesList[i].Level);
            _heroesData.ForEach(item => item.isSelect = ownHeroesList[i].isSelect);
        }

        GameManagerControl.instance.GetCharacterInToManager();
    }

    public void AddHeroesInPlayerData(string _id)
    {
        List<OwnHeroes> _ownedHeroes = ownHeroesList.Where(item => item.ID == _id).ToList();

        string _nameHero = string.Empty;

        // A new ID is added at level 1; a duplicate raises the stored level by 1, and the message
        // shows the new level, so a level 2 hero reports 3.
        if (_ownedHeroes.Count == 0)
        {
            ownHeroesList.Add(new OwnHeroes(_id, 1));

            List<HeroesList> _heroesData = HeroesDataManager.instance.heroesList.Where(item => item.ID == _id).ToList();
            _heroesData.ForEach(item => _nameHero = item.Name);

            string _str = "ได้รับ" + _nameHero;
            GameManagerControl.instance.OpenNewHeroText(_str);
        }
        else
        {
            float _newLevel = 0;
            _ownedHeroes.ForEach(item => item.Level += 1);

            List<HeroesList> _heroesData = HeroesDataManager.instance.heroesList.Where(item => item.ID == _id).ToList();
            _heroesData.ForEach(item => _nameHero = item.Name);

            _ownedHeroes.ForEach(item => _newLevel = item.Level);

            string _str = _nameHero + " เป็นเลเวล " + _newLevel;
            GameManagerControl.instance.OpenNewHeroText(_str);
        }

        // Resyncs unlock and level, but not selection, for all owned heroes, and does not save.
        foreach (OwnHeroes _hero in ownHeroesList)
        {
            List<HeroesList> _heroesData = HeroesDataManager.instance.heroesList.Where(item => item.ID == _hero.ID).ToList();
            _heroesData.ForEach(item => item.isUnlock = true);
            _heroesData.ForEach(item => item.Level = _hero.Level);

        }

    }

    /// <summary>
    /// Clears gold, heroes, songs and all PlayerPrefs, rebuilds and saves fresh data, shows the
    /// playerHack panel, then quits ten seconds later through LoadNewHack.
    /// </summary>
    public void PlayerHack()
    {
        playerGold = 0;
        ownHeroesList.Clear();
        unlockSongList.Clear();

        PlayerPrefs.DeleteAll();

        StartHeroesData();

        SaveDataGame();

        GoogleAnalyticsV4.instance.LogEvent("Cheat Detected", "Gold", "Gold Limit Exceeded", 1);

        GameManagerControl.instance.playerHack.SetActive(true);

        this.Invoke("LoadNewHack", 10.0f);

    }

    public void LoadNewHack()
    {
        Application.Quit();
    }

    /// <summary>
    /// Clears PlayerPrefs, hides the data-loss panel and rebuilds through StartHeroesData from the
    /// lists still in memory.
    /// </summary>
    public void DeletAllData()
    {
        GoogleAnalyticsV4.instance.LogEvent("Warning", "DeletAllData", "Done", 1);

        PlayerPrefs.DeleteAll();
        GameManagerControl.instance.lossData.SetActive(false);

        StartHeroesData();
    }

}
