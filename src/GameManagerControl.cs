/*
 * Runs a six-lane rhythm game scene from one singleton MonoBehaviour: the menus and panels, the
 * play loop, scoring, the result screen, hero team setup, gacha spins, gold and settings.
 * StartGame resets the counters, takes the chart from SongDataManager by songId plus d_songClass,
 * works out a multiplier for each hero slot and starts the audio one second later. FixedUpdate
 * then spawns notes against gameAudio.time and switches fever on or off from the running combo.
 * Hit results come in through AddComboGood, AddComboGreat, AddBad and GameScoreA–F, which all
 * write the shared score and counters. When the song nears its end, ResultGame schedules
 * OpenResultPanel, whose coroutine animates the totals, grades the run, stores the best score and
 * grade in PlayerPrefs and pays out gold; gold, spin tokens and spin totals live in ObscuredInt
 * and ObscuredPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;
using System;

public class GameManagerControl : MonoBehaviour
{
    /// <summary>
    /// Set by Awake to the first instance; any later copy of this component destroys its own
    /// GameObject, so other scripts reach the scene controller through this property.
    /// </summary>
    public static GameManagerControl instance { get; set; }

    public Slider songTime;
    public Slider speedSlider;
    public Slider sizeSlider;
    public Slider delaySlider;
    public Slider soundGamePlaySlider;

    public GameObject gameButtonA;
    public GameObject gameButtonB;
    public GameObject gameButtonC;
    public GameObject gameButtonD;
    public GameObject gameButtonE;
    public GameObject gameButtonF;

    public GameObject characterManager1;
    public GameObject characterManager2;
    public GameObject characterManager3;

    public CountStar profileFlame;
    public CountStar profileLight;
    public CountStar profileSnow;
    public CountStar profileDarkNess;

    /// <summary>
    /// Running score for the current song. GameScoreA–F add to it, StartGame and GiveUp reset it,
    /// and OpenResultPanel turns it into coins at d_scorePerCoin points per coin.
    /// </summary>
    private ObscuredFloat d_gameScore;
    public ObscuredInt d_playerLevel = 1;
    private ObscuredInt d_gameCombo = 0;
    /// <summary>
    /// Current combo is split into good and great hits; their sum is what the combo text shows and
    /// what FixedUpdate compares with d_gameComboFever. RemoveCombo zeroes both, while d_gameGood
    /// and d_gameGreat keep the song totals.
    /// </summary>
    public ObscuredInt d_gameComboGood = 0;
    public ObscuredInt d_gameComboGreat = 0;
    public ObscuredInt d_gameGood = 0;
    public ObscuredInt d_gameGreat = 0;
    public ObscuredInt d_gameBad = 0;
    public ObscuredFloat d_gamePlayGrade = 0;
    public string d_songClass = string.Empty;
    public string songId = "D1";
    public ObscuredInt d_maxComboInGame = 0;
    public string d_songType;
    public string d_spinID;
    public ObscuredInt d_Gold;

    public Text test_good_bad;

    public string tempIDgameWhenStart;

    /// <summary>
    /// Both lists are reused as weight buffers for Choose. SpinBeginner fills them with the
    /// BeginnerA and BeginnerB weights, and the other spins refill normalSpinStartA with their own
    /// weight per hero, so index i always matches HeroesDataManager.heroesList[i].
    /// </summary>
    public List<float> normalSpinStartA = new List<float>();
    public List<float> normalSpinStartB = new List<float>();
    public List<string> newHeroesID = new List<string>();

    public bool isLogoShow;
    public GameObject[] logoObject;

    public List<SongNote> songNote = new List<SongNote>();
    public List<SongList> songList = new List<SongList>();
    public List<SongNote> newSongList = new List<SongNote>();

    public bool mainGameStop;

    public List<IconCharacterControl> characterOnStageList = new List<IconCharacterControl>();
    public List<Image> characterButtonOnStageList = new List<Image>();
    public List<IconCharacterControl> characterManager1List = new List<IconCharacterControl>();
    public List<IconCharacterControl> characterManager2List = new List<IconCharacterControl>();
    public List<IconCharacterControl> characterManager3List = new List<IconCharacterControl>();
    public List<Image> HeroesSpriteOnUIManage = new List<Image>();
    public List<DropZone> heroInTeamOnManage = new List<DropZone>();

    public AudioSource gameAudio;
    bool isStartGame = false;
    public float noteTime;
    public bool isFever = false;
    public Text gameScoreText;
    public Text nameSongText;
    public Text timeSong;
    public Text timeInitSong;

    public float noteStartPlayerSet = 0;

    private float _timeStartGame = 0;
   
    public GameObject effectMainMenuPanel1;
    public GameObject effectMainMenuPanel2;

    public Text noteSpeedText;
    public Text noteSizeText;
    public Text noteStartText;

    public Text gameComboText;

    public GameObject resultPanel;
    public GameObject mainMenuPanel;
    public GameObject mainManagerPanel;
    public GameObject songDetail;
    public GameObject mainGamePanel;
    public GameObject popUpExitPanel;
    public GameObject giveupPanel;
    public GameObject profilePanel;
    public GameObject newClassPopUp;
    public GameObject unlockNotiPanel;
    public GameObject unlockNewSong;
    public GameObject unlockNewAlbum;
    public GameObject shopShowPanel;
    public GameObject settingPanel;
    public GameObject effectEnable;
    public GameObject effectDisable;
    public GameObject viewPanel;
    public GameObject pausePanel;
    public GameObject rateApp;
    public GameObject albumPanel;
    public GameObject countForStart;
    public GameObject playerHack;
    public GameObject lossData;

    public Text countForStartText;
    public Text unlockNewSongText;

    public Text profileName;
    public Text profileLevel;

    public Text resultSongName;
    public Text resultGood;
    public Text resultGeart;
    public Text resultBad;
    public Text resultScore;
    public Text resultCoin;

    public Text goldText;
    public Text goldTextInGacha;
    public Text goldTextInShop;

    public Text multiplyScoreText;

    public Text gacharSameHero;
    public Text gacharNewHero;

    /// <summary>
    /// Note objects found by tag "Note". SetGamePause stores them here before hiding them, so
    /// WaitUnPause can show exactly the same set again, and StartGame destroys them before it looks
    /// for new ones.
    /// </summary>
    GameObject[] objsNote;

    public Text buttonsChampoinPrice;

    public GameObject resultGrade;
    public Image profileImage;
    public Sprite resultGradeSpriteS;
    public Sprite resultGradeSpriteA;
    public Sprite resultGradeSpriteB;
    public Sprite resultGradeSpriteC;
    public Sprite resultGradeSpriteD;
    public Sprite resultGradeSpriteF;
    public GameObject resultGradePerfect;
    public GameObject resultGradeS;
    public GameObject resultGradeA;
    public GameObject resultGradeB;
    public GameObject resultGradeC;

    public GameObject gashaponPanel;
    public GameObject gasha_open;
    public GameObject gashaponM1;
    public GameObject gashaponM2;
    public GameObject gashaponM3;
    public GameObject gashaShowCharacter;

    public Image chara_blackM1;
    public Image chara_blackM2;
    public Image chara_blackM3;
    public Image chara_OpenBall;

    public GameObject pageGashapon;
    public Text character_name;
    
    public GameObject resultPanel_back_bt;
    public GameObject resultPanel_play_bt;

    /// <summary>
    /// One cursor per lane into newSongList. MainGamePlay moves each cursor forward by at most one
    /// entry per FixedUpdate, and StartGame puts all of them back to zero.
    /// </summary>
    int countA = 0;
    int countB = 0;
    int countC = 0;
    int countD = 0;
    int countE = 0;
    int countF = 0;

    float gameSongTime = 0;
    int count = 0;

    int countLoop = 0;

    /// <summary>
    /// noteStart is the lead time in seconds: a note is spawned noteStart seconds before its chart
    /// time. SetUpNoteStart replaces it with 0.7 plus the player's delay offset.
    /// </summary>
    public float noteSpeed = 1.2f;
    public float noteSize = 3f;
    public float noteStart = 0.7f;

    bool hackSpin = false;
    public bool isResultGame = false;

    string playerDataBin = "SongNote.txt";
    public string binPath = string.Empty;

    public List<OwnHeroes> ownHeroesOnStage = new List<OwnHeroes>();

    /// <summary>
    /// Work values for the result animation. "Left" is what remains to be counted up and "Shown" is
    /// what is on screen now; OpenResultPanel seeds them and ShowResultScore uses them up.
    /// </summary>
    int d_gameGoodLeft = 0;
    int d_gameGreatLeft = 0;
    int d_gameBadLeft = 0;

    int d_gameGoodShown = 0;
    int d_gameGreatShown = 0;
    int d_gameBadShown = 0;

    float d_gameScoreLeft = 0;

    /// <summary>
    /// Per-slot element bonus and hero level, A to F for stage slots 1 to 6. The
    /// CheckHeroesMultiplyScore methods fill them and GameScoreA–F read them; d_multiplyScore and
    /// d_multiplyLevel hold a team-wide sum instead.
    /// </summary>
    float d_multiplyScore;
    float d_multiplyLevel;

    float d_multiplyScoreA;
    float d_multiplyLevelA;

    float d_multiplyScoreB;
    float d_multiplyLevelB;

    float d_multiplyScoreC;
    float d_multiplyLevelC;

    float d_multiplyScoreD;
    float d_multiplyLevelD;

    float d_multiplyScoreE;
    float d_multiplyLevelE;

    float d_multiplyScoreF;
    float d_multiplyLevelF;

    float defaultSetingSoundVolum = 1f;
    public float setingSoundVolum;

    public bool isEnableEffect = true;

    bool checkStart;

    /// <summary>
    /// Scratch lists for LINQ lookups. They are reassigned on every call and hold no state from one
    /// call to the next.
    /// </summary>
    List<OwnHeroes> _selectHeroesOnStage = new List<OwnHeroes>();
    List<HeroesList> _ownHeroesDataList = new List<HeroesList>();
    List<HeroesList> _heroSeason1 = new List<HeroesList>();
    List<HeroesList> _heroSeason2 = new List<HeroesList>();
    List<HeroesList> _heroSeason3 = new List<HeroesList>();
    List<HeroesList> _stageHeroesData = new List<HeroesList>();
    List<OwnHeroes> _stageOwnHeroes = new List<OwnHeroes>();
    List<HeroesList> _stageButtonHeroes = new List<HeroesList>();

    List<HeroesList> _heroesDataList = new List<HeroesList>();
    List<OwnHeroes> _ownHeroesOnstage = new List<OwnHeroes>();
    List<string> _listID = new List<string>();
    public List<HeroesList> _data = new List<HeroesList>();

    #region Scripts

    /// <summary>
    /// Singleton setup has to run before any Start so that other components see instance. A
    /// duplicate is destroyed here, but the lines below still run on that duplicate during this
    /// Awake.
    /// </summary>
    private void Awake() {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        // Clears any clip and stops playback so nothing plays before StartGame assigns the chart's
        // song.
        gameAudio.clip = null;
        isStartGame = false;
        gameAudio.Stop();
        CheckEffectSetting();

        // Outside the "Test" bundle version, a scene object named "Reporter" is removed when there
        // is one.
        if(GoogleAnalyticsV4.instance.bundleVersion != "Test"){
            GameObject go = GameObject.Find("Reporter");
            if(go != null)
                Destroy(go);
        }

        CheckOldPrefs();
    }

    /// <summary>
    /// Sends one startup analytics event, then opens and at once closes every fever effect so they
    /// begin hidden.
    /// </summary>
    void Start()
    {     
        GoogleAnalyticsV4.instance.LogEvent("CheckGame" ,"StartGame" ,"StartGame", 1);
        isResultGame = false;
        SetUpVersion();
        EffectColtrol.instance.OpenFeverStage1();
        FansColtroler.instance.OpenEffectFever();
        EffectColtrol.instance.RemoveFeverStage1();
        EffectColtrol.instance.RemoveFeverStage2();
        FansColtroler.instance.CloseEffectFever();

        // The stage team is every owned hero with isSelect set, ordered by slotIndex, so index 0
        // is slot 1. The CheckHeroesMultiplyScoreA–F methods read indices 0 to 5, so six selected
        // heroes are expected.
        ownHeroesOnStage = new List<OwnHeroes>(PlayerData.instance.ownHeroesList.Where(item => item.isSelect == true).ToList());
        ownHeroesOnStage.Sort((OwnHeroes p, OwnHeroes q) => { return p.slotIndex.CompareTo(q.slotIndex); });

        // Delayed calls by name: the gold labels refresh after 2 s and the hero-count check runs
        // after 10 s, which gives other components time to load their data first.
        Invoke("ShowMYGold",2f);
        Invoke("CheckHackByCountHeroes",10f);
        GetSoundGamePlay();
        GetUpNoteStart();
    }

    /// <summary>
    /// Writes the same gold value with "N0" grouping, for example 12500 shows as "12,500", into all
    /// three gold labels.
    /// </summary>
    public void ShowMYGold(){
        goldText.text = d_Gold.ToString("N0");
        goldTextInGacha.text = d_Gold.ToString("N0");
        goldTextInShop.text = d_Gold.ToString("N0");
    }

    public void SetUpVersion()
    {
        PlayerPrefs.SetString("TinyVer",GoogleAnalyticsV4.instance.bundleIdentifier);
    }

    public void StartGameManager () {
        OpenMainMenu();
    }

    public void SetUpDataPath(){
    }

    public void LoadSong () {
    }

    public void ShowFeverrr(){
        EffectColtrol.instance.OpenFeverStage1();
        FansColtroler.instance.OpenEffectFever();
    }

    public void Update()
    {
        // During play, Android Back pauses, unless already paused or counting down to resume, so the
        // hidden notes stay in objsNote. Elsewhere it opens the exit prompt.
        if (isStartGame)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape) && !mainGameStop)
                {
                    pausePanel.SetActive(true);
                    SetGamePause();
                }
            }
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    popUpExitPanel.SetActive(true);
                }
            }
        }

    }

    /// <summary>
    /// Runs only while a song is active. It updates the progress slider, spawns notes unless
    /// paused, and enables fever as soon as the current combo passes a quarter of the chart's note
    /// count.
    /// </summary>
    public void FixedUpdate()
    {
        if (isStartGame)
        {
            SongTimeDisplay();

            if (!mainGameStop)
            {
                MainGamePlay();
            }
            else
            {

            }

            // Example: a chart with 200 notes gives d_gameComboFever 50, so fever starts when good
            // plus great combo reaches 51 and ends when RemoveCombo drops it back. isFever makes
            // each effect switch happen only once per change.
            if (d_gameComboFever < d_gameComboGood + d_gameComboGreat)
            {
                if (!isFever)
                {
                    // Visual effects follow the player's effect setting, but isFever still
                    // changes, so the doubled score applies even with effects off.
                    if (instance.isEnableEffect)
                    {
                        EffectColtrol.instance.OpenFeverStage1();
                        FansColtroler.instance.OpenEffectFever();
                    }
                    GameScore(0);
                    isFever = true;
                }
            }
            else
            {
                if (isFever)
                {
                    if (instance.isEnableEffect)
                    {
                        EffectColtrol.instance.RemoveFeverStage1();
                        EffectColtrol.instance.RemoveFeverStage2();
                        FansColtroler.instance.CloseEffectFever();
                    }
                    isFever = false;
                    GameScore(0);
                }
            }
        }

    }

    /// <summary>
    /// Resets all per-song state, loads the chart for songId and d_songClass, and shows the play
    /// panel; audio starts one second later in StartGame_2. SetSongClass is the entry point that
    /// sets the difficulty first.
    /// </summary>
    public void StartGame()
    {
        EffectColtrol.instance.OpenFeverStage1();
        FansColtroler.instance.OpenEffectFever();
        EffectColtrol.instance.RemoveFeverStage1();
        EffectColtrol.instance.RemoveFeverStage2();
        FansColtroler.instance.CloseEffectFever();

        FansColtroler.instance.CloseEffectFeverWhenStart();

        ownHeroesOnStage = new List<OwnHeroes>(PlayerData.instance.ownHeroesList.Where(item => item.isSelect == true).ToList());
        ownHeroesOnStage.Sort((OwnHeroes p, OwnHeroes q) => { return p.slotIndex.CompareTo(q.slotIndex); });
        // Writes a PlayerPrefs marker saying this song has been started at least once.
        PlayerPrefs.SetString(songId + "Start", "Start");
        songTime.value = 0;
        gameAudio.clip = null;
        isStartGame = false;
        gameAudio.Stop();
        
        countA = 0;
        countB = 0;
        countC = 0;
        countD = 0;
        countE = 0;
        countF = 0;
        count = 0;
        
        gameScoreText.text = "0";
        gameComboText.text = "0";

        d_gameScore = 0;

        d_gameBad = 0;
        d_gameGood = 0;
        d_gameGreat = 0;
        
        d_gameComboGood = 0;
        d_gameComboGreat = 0;
        d_gameBad = 0;

        RemoveCombo();

        string _songName = null;
        // Song name and element come from the SongList entries with this ID; the ForEach
        // assignments keep the last match, and _songName stays null when none matches.
        List<SongList> _songs = SongDataManager.instance.songList.Where(item => item.IdSong == songId).ToList();
        gameAudio.clip = SongDataManager.instance.songForGamePlay;
        
        _songs.ForEach(item => _songName = item.songName);
        _songs.ForEach(item => d_songType = item.songElement);

        // The chart is looked up by songId joined to the class, for example "D1" plus "Normal"
        // gives "D1Normal". With several matches, the last one's notes become newSongList.
        List<SongSubList> _subLists = SongDataManager.instance.songSubList.Where(item => item.IdSong == songId + d_songClass).ToList();
        
        _subLists.ForEach(item => newSongList = item.songNote);
             
        for (int j = 0; j < _subLists.Count; j++)
        {
            if (_subLists[j].IdSong == (songId + d_songClass))
                {
                    d_songClass = _subLists[j].songClass;
                    ShowNameSong(_songName + " " + _subLists[j].songClass);
                    d_maxComboInGame = _subLists[j].countNote;
                    // Integer division: 203 notes gives 50 as the fever threshold. Nothing here
                    // changes the threshold when no sub-list matches, so it stays at its earlier
                    // value.
                    d_gameComboFever = d_maxComboInGame / 4;
                }
        }

        // Every lane flag is cleared, because MainGamePlay treats a set flag as already spawned
        // and would skip the note.
        for (int i = 0; i < newSongList.Count; i++)
        {
            newSongList[i].isPlayedA = false;
            newSongList[i].isPlayedB = false;
            newSongList[i].isPlayedC = false;
            newSongList[i].isPlayedD = false;
            newSongList[i].isPlayedE = false;
            newSongList[i].isPlayedF = false;   
        }

        OpenGamePlay();
        // Slot multipliers are computed after d_songType is set above, because each one picks the
        // element stat that matches the song.
        CheckHeroesMultiplyScoreA();
        CheckHeroesMultiplyScoreB();
        CheckHeroesMultiplyScoreC();
        CheckHeroesMultiplyScoreD();
        CheckHeroesMultiplyScoreE();
        CheckHeroesMultiplyScoreF();

        // Only lane A is sent the start message.
        gameButtonA.SendMessage("InitNoteStart");
        mainGameStop = false;

        // Notes from the last pause list and any note still tagged "Note" are destroyed, so no
        // object from an earlier run survives into the new song.
        if (objsNote != null)
        {
            foreach (var i in objsNote)
            {
                Destroy(i);
            }
        }

        objsNote = GameObject.FindGameObjectsWithTag("Note");
        foreach (var i in objsNote)
        {
            Destroy(i);
        }
        // The one-second delay before StartGame_2 keeps isStartGame false, so FixedUpdate neither
        // spawns notes nor reads song time until the audio actually starts.
        Invoke("StartGame_2", 1);
    }

    /// <summary>
    /// Stops the menu music, turns the play loop on and starts the song audio.
    /// </summary>
    public void StartGame_2()
    {
        GameSoundManager.instance.StopSoundBMG();
        isStartGame = true;
        gameAudio.Play();
        GoogleAnalyticsV4.instance.LogScreen("StartGame " + songId + d_songClass);
        GoogleAnalyticsV4.instance.LogEvent("GamePlay", "StartGame", songId + d_songClass, 1);
    }

    public void StopSoundBMGInGame()
    {
        GameSoundManager.instance.StopSoundBMG();
    }

    #region Note

    /// <summary>
    /// Notes are deactivated, not destroyed, and kept in objsNote so that unpausing can bring back
    /// the same set. mainGameStop stops spawning in FixedUpdate and blocks a second Back press.
    /// </summary>
    public void SetGamePause()
    {
        objsNote = GameObject.FindGameObjectsWithTag("Note");
        foreach (var i in objsNote)
        {
            i.SetActive(false);
        }

        gameAudio.Pause();
        mainGameStop = true;
    }

    public void SetGameUnPause()
    {
        StartCoroutine(WaitUnPause());
    }

    /// <summary>
    /// Shows the countdown panel with empty text for one second, then restores the notes and
    /// resumes the audio. mainGameStop stays true until then, so no spawning happens during the
    /// wait.
    /// </summary>
    IEnumerator WaitUnPause()
    {
        countForStart.SetActive(true);
        countForStartText.text = string.Empty;
        yield return new WaitForSeconds(1);

        foreach (var i in objsNote)
        {
            i.SetActive(true);
        }

        gameAudio.UnPause();
        mainGameStop = false;

        countForStart.SetActive(false);
    }

    /// <summary>
    /// Lanes are checked one after another against the current audio time. Each lane looks only at
    /// the entry under its own cursor, so at most one note per lane is spawned per FixedUpdate.
    /// </summary>
    public void MainGamePlay()
    {
        gameSongTime = 0;
        gameSongTime = gameAudio.time;
        // Example: ButtonA 12.0 with noteStart 0.7 spawns the lane-A note once audio time reaches
        // 11.3 s, leaving 0.7 s of travel time before the chart time.
        if (countA < newSongList.Count)
        {
            if (newSongList[countA].isPlayedA == false && newSongList[countA].ButtonA > 0f)
            {
                if ((newSongList[countA].ButtonA - noteStart) <= gameSongTime)
                {
                    newSongList[countA].isPlayedA = true;
                    InitNoteButtonA();
                    countA++;
                }

            }
            else
            {
                // Entries with no time for this lane (0 or less) or already marked are passed over
                // without a spawn, one entry per tick.
                newSongList[countA].isPlayedA = true;
                countA++;
            }
        }

        if (countB < newSongList.Count)
        {
            if (newSongList[countB].isPlayedB == false && newSongList[countB].ButtonB > 0f)
            {
                if ((newSongList[countB].ButtonB - noteStart) <= gameSongTime)
                {
                    newSongList[countB].isPlayedB = true;
                    
                InitNoteButtonB();
                    countB++;
                }
            }
            else
            {
                newSongList[countB].isPlayedB = true;
                countB++;
            }
            
        }

        if (countC < newSongList.Count)
        {
            if (newSongList[countC].isPlayedC == false && newSongList[countC].ButtonC > 0f)
            {
                if ((newSongList[countC].ButtonC - noteStart) <= gameSongTime)
                {
                    newSongList[countC].isPlayedC = true;
                    InitNoteButtonC();
                    countC++;
                }
            }
            else
            {
                newSongList[countC].isPlayedC = true;
                countC++;
            }
          
        }

        if (countD < newSongList.Count)
        {
            if (newSongList[countD].isPlayedD == false && newSongList[countD].ButtonD > 0f)
            {
                if ((newSongList[countD].ButtonD - noteStart) <= gameSongTime)
                {
                    newSongList[countD].isPlayedD = true;
                    InitNoteButtonD();
                    countD++;
                }
            }
            else
            {
                newSongList[countD].isPlayedD = true;
                countD++;
            }
           
        }

        if (countE < newSongList.Count)
        {
            if (newSongList[countE].isPlayedE == false && newSongList[countE].ButtonE > 0f)
            {
                if ((newSongList[countE].ButtonE - noteStart) <= gameSongTime)
                {
                    newSongList[countE].isPlayedE = true;
                    InitNoteButtonE();
                    countE++;
                }
            }
            else
            {
                newSongList[countE].isPlayedE = true;
                countE++;
            }
            
        }

        if (countF < newSongList.Count)
        {
            if (newSongList[countF].isPlayedF == false && newSongList[countF].ButtonF > 0f)
            {
                if ((newSongList[countF].ButtonF - noteStart) <= gameSongTime)
                {
                    newSongList[countF].isPlayedF = true;
                    InitNoteButtonF();
                    countF++;
                }
            }
            else
            {
                newSongList[countF].isPlayedF = true;
                countF++;
            }
         
        }
    }

    /// <summary>
    /// Schedules every lane note of the chart at once with Invoke, each one at its chart time minus
    /// noteStart. These timers run on game time, not on the audio clock, and do not stop when the
    /// audio is paused.
    /// </summary>
    public void MainGamePlayInit()
    {
        for (int i = 0; i < newSongList.Count; i++)
        {
            if (newSongList[i].ButtonA > 0f)
            {

                Invoke("InitNoteButtonA", newSongList[i].ButtonA - noteStart);
            }
            if (newSongList[i].ButtonB > 0f)
            {
                Invoke("InitNoteButtonB", newSongList[i].ButtonB - noteStart);
            }
            if (newSongList[i].ButtonC > 0f)
            {
                Invoke("InitNoteButtonC", newSongList[i].ButtonC - noteStart);
            }
            if (newSongList[i].ButtonD > 0f)
            {
                Invoke("InitNoteButtonD", newSongList[i].ButtonD - noteStart);
            }
            if (newSongList[i].ButtonE > 0f)
            {
                Invoke("InitNoteButtonE", newSongList[i].ButtonE - noteStart);
            }
            if (newSongList[i].ButtonF > 0f)
            {
                Invoke("InitNoteButtonF", newSongList[i].ButtonF - noteStart);
            }
        }
    }
    #endregion

    #region Manager Function

    /// <summary>
    /// Rebuilds the team manager screen: it gathers the bag icons under the three season
    /// containers, makes sure six heroes are on stage, then fills the bags by season and copies the
    /// stage sprites to the manager images, the effect positions and the lane buttons.
    /// </summary>
    public void GetCharacterInToManager() {

        characterManager1List.Clear();
        characterManager2List.Clear();
        characterManager3List.Clear();

        // Each child of a container holds the icon component on its own first child; a different
        // hierarchy breaks the GetChild(0) lookup.
        for (int i = 0; i < characterManager1.transform.childCount; i++)
        {
            characterManager1List.Add(characterManager1.transform.GetChild(i).GetChild(0).GetComponent<IconCharacterControl>());
        }
        
        for (int i = 0; i < characterManager2.transform.childCount; i++)
        {
            characterManager2List.Add(characterManager2.transform.GetChild(i).GetChild(0).GetComponent<IconCharacterControl>());
        }
        
        for (int i = 0; i < characterManager3.transform.childCount; i++)
        {
            characterManager3List.Add(characterManager3.transform.GetChild(i).GetChild(0).GetComponent<IconCharacterControl>());
        }

        _selectHeroesOnStage = PlayerData.instance.ownHeroesList.Where(item => item.isSelect == true).ToList();

        // With no saved selection, the first six owned heroes become the team and are marked
        // selected and unlocked in the master list. This needs at least six owned heroes; the else
        // branch needs at least six selected.
        if (_selectHeroesOnStage.Count == 0)
        {
            for (int i = 0; i < 6; i++)
            {
                _ownHeroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == PlayerData.instance.ownHeroesList[i].ID).ToList();
                _ownHeroesDataList.ForEach(item => item.isSelect = true);
                _ownHeroesDataList.ForEach(item => item.isUnlock = true);
                PlayerData.instance.ownHeroesList[i].isSelect = true;
                // slotIndex is 1-based, so slot 1 goes to characterOnStageList[0].
                characterOnStageList[PlayerData.instance.ownHeroesList[i].slotIndex - 1].InitHeroesOnStage(PlayerData.instance.ownHeroesList[i].ID);
            }
        }
        else
        {
            for (int i = 0; i < 6; i++)
            {
                _selectHeroesOnStage[i].isSelect = true;
                characterOnStageList[_selectHeroesOnStage[i].slotIndex - 1].InitHeroesOnStage(_selectHeroesOnStage[i].ID);
            }
        }

        // Bag slots are filled in master-list order for each season; bag slots past the number of
        // heroes in that season get null.
        _heroSeason1 = HeroesDataManager.instance.heroesList.Where(item => item.Season == 1).ToList();
        for (int i = 0; i < characterManager1List.Count; i++)
        {
            if (_heroSeason1.Count > i) {
                characterManager1List[i].InitHeroesOnBag(_heroSeason1[i].ID);
            }
            else
            {
                characterManager1List[i].InitHeroesOnBag(null);
            }
        }

        _heroSeason2 = HeroesDataManager.instance.heroesList.Where(item => item.Season == 2).ToList();
        for (int i = 0; i < characterManager2List.Count; i++)
        {
            if (_heroSeason2.Count > i)
            {
                characterManager2List[i].InitHeroesOnBag(_heroSeason2[i].ID);
            }
            else
            {
                characterManager2List[i].InitHeroesOnBag(null);
            }
        }

        
        _heroSeason3 = HeroesDataManager.instance.heroesList.Where(item => item.Season == 3).ToList();
        for (int i = 0; i < characterManager3List.Count; i++)
        {
            if (_heroSeason3.Count > i)
            {
                characterManager3List[i].InitHeroesOnBag(_heroSeason3[i].ID);
            }
            else
            {
                characterManager3List[i].InitHeroesOnBag(null);
            }
        }

        // The stage sprite of each on-stage hero goes into HeroesSpriteOnUIManage at that hero's
        // own slotIndex minus 1, not at the loop index.
        for (int i = 0; i < characterOnStageList.Count; i++)
        {
            _stageHeroesData = HeroesDataManager.instance.heroesList.Where(item => item.ID == characterOnStageList[i].idIcon).ToList();
            _stageOwnHeroes = PlayerData.instance.ownHeroesList.Where(item => item.ID == characterOnStageList[i].idIcon).ToList();
            Sprite _sprite = null;
            _stageHeroesData.ForEach(item => _sprite = item.stageSprite);
            _stageOwnHeroes.ForEach(item => HeroesSpriteOnUIManage[item.slotIndex- 1].sprite = _sprite);
        }

        // The loops above must run first: this copies the manager images, by index, onto the stage
        // effect positions, and sets each lane button's icon from the hero now in that stage slot.
        for (int i = 0; i < characterOnStageList.Count; i++)
        {
            EffectColtrol.instance.heroesPosition[i].GetComponent<SpriteRenderer>().sprite = HeroesSpriteOnUIManage[i].sprite;
            _stageButtonHeroes = HeroesDataManager.instance.heroesList.Where(item => item.ID == characterOnStageList[i].idIcon).ToList();
            _stageButtonHeroes.ForEach(item => characterButtonOnStageList[i].sprite = item.iconSprite);
        }
    }

    /// <summary>
    /// Brings selection flags in line with what is on stage now: all flags are cleared in both
    /// lists, then set again only for the IDs shown in characterOnStageList, and the bags and
    /// sprites are refreshed the same way GetCharacterInToManager does.
    /// </summary>
    public void InitHeroesOnBag(){

        for(int i = 0;i < PlayerData.instance.ownHeroesList.Count;i++){
            PlayerData.instance.ownHeroesList[i].isSelect = false;
        }

        for (int i = 0; i < HeroesDataManager.instance.heroesList.Count; i++)
        {
            HeroesDataManager.instance.heroesList[i].isSelect = false;
        }

        for (int i = 0; i < characterOnStageList.Count; i++)
        {
            var _ownHeroes = PlayerData.instance.ownHeroesList.Where(item => item.ID == characterOnStageList[i].idIcon).ToList();
            _ownHeroes.ForEach(item => item.isSelect = true );

            var _heroes = HeroesDataManager.instance.heroesList.Where(item => item.ID == characterOnStageList[i].idIcon).ToList();
            _heroes.ForEach(item => item.isSelect = true);
        }

        var _heroSeason1 = HeroesDataManager.instance.heroesList.Where(item => item.Season == 1).ToList();
        for (int i = 0; i < characterManager1List.Count; i++)
        {
            if (_heroSeason1.Count > i)
            {
                characterManager1List[i].InitHeroesOnBag(_heroSeason1[i].ID);
            }
            else
            {
                characterManager1List[i].InitHeroesOnBag(null);
            }
        }

        var _heroSeason2 = HeroesDataManager.instance.heroesList.Where(item => item.Season == 2).ToList();
        for (int i = 0; i < characterManager2List.Count; i++)
        {
            if (_heroSeason2.Count > i)
            {
                characterManager2List[i].InitHeroesOnBag(_heroSeason2[i].ID);
            }
            else
            {
                characterManager2List[i].InitHeroesOnBag(null);
            }
        }

        var _heroSeason3 = HeroesDataManager.instance.heroesList.Where(item => item.Season == 3).ToList();
        for (int i = 0; i < characterManager3List.Count; i++)
        {
            if (_heroSeason3.Count > i)
            {
                characterManager3List[i].InitHeroesOnBag(_heroSeason3[i].ID);
            }
            else
            {
                characterManager3List[i].InitHeroesOnBag(null);
            }
        }

        

        for (int i = 0; i < characterOnStageList.Count; i++)
        {
            _stageHeroesData = HeroesDataManager.instance.heroesList.Where(item => item.ID == characterOnStageList[i].idIcon).ToList();
            _stageOwnHeroes = PlayerData.instance.ownHeroesList.Where(item => item.ID == characterOnStageList[i].idIcon).ToList();
            Sprite _sprite = null;
            _stageHeroesData.ForEach(item => _sprite = item.stageSprite);
            _stageOwnHeroes.ForEach(item => HeroesSpriteOnUIManage[item.slotIndex - 1].sprite = _sprite);
            
        }

        for (int i = 0; i < characterOnStageList.Count; i++)
        {
            EffectColtrol.instance.heroesPosition[i].GetComponent<SpriteRenderer>().sprite = HeroesSpriteOnUIManage[i].sprite;
            _stageButtonHeroes = HeroesDataManager.instance.heroesList.Where(item => item.ID == characterOnStageList[i].idIcon).ToList();
            _stageButtonHeroes.ForEach(item => characterButtonOnStageList[i].sprite = item.iconSprite);
        }
    }

    #endregion

    /// <summary>
    /// Called once from SongTimeDisplay near the end of the clip. The result panel opens three
    /// seconds later, so the song's tail still plays.
    /// </summary>
    public void ResultGame()
    {
        GoogleAnalyticsV4.instance.LogScreen("EndGame " + songId + d_songClass);
        GoogleAnalyticsV4.instance.LogEvent("GamePlay", "EndGame", songId + d_songClass, 1);
        Invoke("OpenResultPanel", 3f);
    }

    /// <summary>
    /// Ends the song at once with no reward: score and coins are zeroed before OpenResultPanel
    /// runs.
    /// </summary>
    public void GiveUp()
    {
        CancelInvoke("StopSoundBMGInGame");
        d_gameScore = 0;
        d_gameScoreLeft = 0;
        d_coinLeft = 0;
        d_coin = 0;

        d_gameScore = 0;
        d_gameScoreLeft = 0;
        d_coinLeft = 0;
        d_coin = 0;

         // A note total of 10000 keeps the grade ratio near zero and rules out the perfect check,
         // which needs good plus great to reach the total.
         d_maxComboInGame = 10000;

        // The F sprite is set here, but the grading in ShowResultScore picks its sprite again from
        // the counters.
        resultGrade.GetComponent<Image>().sprite = resultGradeSpriteF;
        gameAudio.Stop();
        OpenResultPanel();
        gameAudio.clip = null;
        isStartGame = false;
        GoogleAnalyticsV4.instance.LogScreen("GiveUp " + songId + d_songClass);
        GoogleAnalyticsV4.instance.LogEvent("GamePlay", "GiveUp", songId + d_songClass, 1);
    }

    /// <summary>
    /// Spawns every lane of one chart row once its SongTime has been reached or is less than 0.005
    /// s away. It moves forward at most one row per call, and count must stay inside newSongList
    /// for the index to be valid.
    /// </summary>
    public void CheckNoteTime()
    {
        if (newSongList[count].isPlayed == false)
        {
            if (newSongList[count].SongTime <= gameAudio.time || ((newSongList[count].SongTime - gameAudio.time) < 0.005f))
            {
                newSongList[count].isPlayed = true;
                if (newSongList[count].ButtonA > 0f)
                {

                    InitNoteButtonA();
                }
                if (newSongList[count].ButtonB > 0f)
                {
                    InitNoteButtonB();
                }
                if (newSongList[count].ButtonC > 0f)
                {
                    InitNoteButtonC();
                }
                if (newSongList[count].ButtonD > 0f)
                {
                    InitNoteButtonD();
                }
                if (newSongList[count].ButtonE > 0f)
                {
                    InitNoteButtonE();
                }
                if (newSongList[count].ButtonF > 0f)
                {
                    InitNoteButtonF();
                }
                if (count < newSongList.Count)
                {
                    count++;
                }
            }
        }
    }

    /// <summary>
    /// Each InitNoteButton method sends "InitNote" to its lane object, which creates one note
    /// there.
    /// </summary>
    public void InitNoteButtonA()
    {
        gameButtonA.SendMessage("InitNote");
    }

    public void InitNoteButtonB()
    {
        gameButtonB.SendMessage("InitNote");
    }

    public void InitNoteButtonC()
    {
        gameButtonC.SendMessage("InitNote");
    }

    public void InitNoteButtonD()
    {
        gameButtonD.SendMessage("InitNote");
    }

    public void InitNoteButtonE()
    {
        gameButtonE.SendMessage("InitNote");
    }

    public void InitNoteButtonF()
    {
        gameButtonF.SendMessage("InitNote");
    }

    /// <summary>
    /// Note count divided by four, set in StartGame; FixedUpdate turns fever on while the current
    /// combo is above it.
    /// </summary>
    private ObscuredFloat d_gameComboFever = 0;
    public void GameScore(ObscuredInt _score)
    {
    }

    /// <summary>
    /// Score for a hit in slot 1 (lane A): (1 + 0.1 × (level − 1)) × (element bonus + 5) × base,
    /// doubled during fever. Example: level 3, bonus 2, base 100 gives 1.2 × 7 × 100 = 840, or 1680
    /// in fever. GameScoreB–F work the same way with their own slot.
    /// </summary>
    public void GameScoreA(ObscuredInt _score)
    {
        float _calScore = 0;

        if(isFever){
            _calScore = ((float)((1 + 0.1 * (d_multiplyLevelA - 1)) * (d_multiplyScoreA + 5) * _score * 2));
        }
        else{
            _calScore = ((float)((1 + 0.1 * (d_multiplyLevelA - 1)) * (d_multiplyScoreA + 5) * _score));
        }

        // The sum is kept as a float and only shown rounded by the "n0" format; OpenResultPanel
        // converts it to coins.
        d_gameScore += _calScore;

        gameScoreText.text = d_gameScore.ToString("n0");
    }

    public void GameScoreB(ObscuredInt _score)
    {
        float _calScore = 0;

        if(isFever){
            _calScore = ((float)((1 + 0.1 * (d_multiplyLevelB - 1)) * (d_multiplyScoreB + 5) * _score * 2));
        }
        else{
            _calScore = ((float)((1 + 0.1 * (d_multiplyLevelB - 1)) * (d_multiplyScoreB + 5) * _score));
        }

        d_gameScore += _calScore;

        gameScoreText.text = d_gameScore.ToString("n0");
    }

    public void GameScoreC(ObscuredInt _score)
    {
        float _calScore = 0;

        if(isFever){
            _calScore = ((float)((1 + 0.1 * (d_multiplyLevelC - 1)) * (d_multiplyScoreC + 5) * _score * 2));
        }
        else{
            _calScore = ((float)((1 + 0.1 * (d_multiplyLevelC - 1)) * (d_multiplyScoreC + 5) * _score));
        }

        d_gameScore += _calScore;

        gameScoreText.text = d_gameScore.ToString("n0");
    }

    public void GameScoreD(ObscuredInt _score)
    {
        float _calScore = 0;

        if(isFever){
            _calScore = ((float)((1 + 0.1 * (d_multiplyLevelD - 1)) * (d_multiplyScoreD + 5) * _score * 2));
        }
        else{
            _calScore = ((float)((1 + 0.1 * (d_multiplyLevelD - 1)) * (d_multiplyScoreD + 5) * _score));
        }

        d_gameScore += _calScore;

        gameScoreText.text = d_gameScore.ToString("n0");
    }

    public void GameScoreE(ObscuredInt _score)
    {
        float _calScore = 0;

        if(isFever){
            _calScore = ((float)((1 + 0.1 * (d_multiplyLevelE - 1)) * (d_multiplyScoreE + 5) * _score * 2));
        }
        else{
            _calScore = ((float)((1 + 0.1 * (d_multiplyLevelE - 1)) * (d_multiplyScoreE + 5) * _score));
        }

        d_gameScore += _calScore;

        gameScoreText.text = d_gameScore.ToString("n0");
    }

    public void GameScoreF(ObscuredInt _score)
    {
        float _calScore = 0;

        if(isFever){
            _calScore = ((float)((1 + 0.1 * (d_multiplyLevelF - 1)) * (d_multiplyScoreF + 5) * _score * 2));
        }
        else{
            _calScore = ((float)((1 + 0.1 * (d_multiplyLevelF - 1)) * (d_multiplyScoreF + 5) * _score));
        }

        d_gameScore += _calScore;

        gameScoreText.text = d_gameScore.ToString("n0");
    }

    /// <summary>
    /// Reloads the scene at build index 0, which drops all state in this component.
    /// </summary>
    public void Restart()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Gives six different heroes: three drawn by BeginnerA weight, then three by BeginnerB weight.
    /// A draw that repeats any index already in _numberSpin is removed and drawn again, so the
    /// weights must offer enough distinct heroes.
    /// </summary>
    public void SpinBeginner()
    {
        normalSpinStartA.Clear();
        normalSpinStartB.Clear();
        newHeroesID.Clear();
        _numberSpin.Clear();

        for (int i = 0; i < HeroesDataManager.instance.heroesList.Count; i++)
        {
            normalSpinStartA.Add(HeroesDataManager.instance.heroesList[i].BeginnerA);
        }

        for (int i = 0; i < HeroesDataManager.instance.heroesList.Count; i++)
        {
            normalSpinStartB.Add(HeroesDataManager.instance.heroesList[i].BeginnerB);
        }

        for (int i = 0; i < 3; i++)
        {

            _numberSpin.Add((int)Choose(normalSpinStartA));
            // Distinct count smaller than list count means the new index repeats an earlier one;
            // i-- makes the same pass draw again.
            if (_numberSpin.Distinct().Count() != _numberSpin.Count)
            {
                _numberSpin.RemoveAt(_numberSpin.Count - 1);
                i--;
            }
        }

        for (int i = 0; i < 3; i++)
        {

            _numberSpin.Add((int)Choose(normalSpinStartB));
            if (_numberSpin.Distinct().Count() != _numberSpin.Count)
            {
                _numberSpin.RemoveAt(_numberSpin.Count - 1);
                i--;
            }
        }

        // Indices past the end of the hero list are ignored by AddHeroesInTeam, so a draw at or
        // past the end grants nothing.
        for (int i = 0; i < 6; i++)
        {
            AddHeroesInTeam(_numberSpin[i]);
        }

        newHeroesID.Clear();
    }

    /// <summary>
    /// Only in the "Test" bundle version: starts a loop that spins until a set hero comes out.
    /// </summary>
    public void SpinLoopForTest()
    {
        if(GoogleAnalyticsV4.instance.bundleVersion != "Test")
            return;
        StartCoroutine(SpinLoopForTestLoop());
        countLoop = 0;
    }

    /// <summary>
    /// Only in the "Test" bundle version: grants 2500 gold.
    /// </summary>
    public void SetUpGold(){
          if(GoogleAnalyticsV4.instance.bundleVersion != "Test")
            return;
        SetGoldPlayer(2500);
    }

    /// <summary>
    /// Each frame grants 1000 gold and runs SpinNormal, then stops when the first drawn hero's ID
    /// equals the literal below or after 10000 rounds.
    /// </summary>
    IEnumerator SpinLoopForTestLoop()
    {
        yield return 0;
        while (true)
        {
            countLoop++;
            SetGoldPlayer(1000);
            SpinNormal();
            d_spinID = HeroesDataManager.instance.heroesList[_numberSpin[0]].ID;
            if (d_spinID == "1X01")
            {
                break;
            }
            if(countLoop > 10000){
                break;
            }
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Spin prices live in ObscuredInt. The plain int fields beside them are compared in the spin
    /// methods; each starts at a value that skips its check, and the check's branch puts it back.
    /// </summary>
    ObscuredInt priceSpinNormal = 1000;
    int hahaha1000 = 2500;
    ObscuredInt priceSpinElite = 2500;
    int hahaha = 2500;
    ObscuredInt priceSpinChampion = 10000;
    int hahaha10000 = 10000;

    /// <summary>
    /// Costs priceSpinNormal gold and draws one hero by NormalSpinWeight. The order matters: the
    /// gold check and charge come before the draw, the hero is saved before the gacha animation,
    /// and the running spin total in ObscuredPrefs is updated last.
    /// </summary>
    public void SpinNormal()
    {
        HidenNewSong();
        HidenNewAlubm();
        // Not enough gold opens the shop instead of spinning.
        if (d_Gold < priceSpinNormal)
        {
            OpenShopPanel();
            return;
        }

        // At 9,211,454 gold or more the spin is refused without any message.
        if ((int)d_Gold >= 9211454){
            return;
        }

        // This branch runs only while hahaha1000 holds 999 or less: it takes 5000 gold, shows a
        // notification, logs an analytics event, resets both plain fields and opens the shop
        // instead of spinning.
        if(hahaha1000 <= 999){
            SetGoldPlayer(-5000);
            NotificationControl.instance.ShowText("เราเสียใจจริงๆกับสิ่งที่คุณทำลงไป");
            hahaha = 2500;
            hahaha1000 = 1000;
            GoogleAnalyticsV4.instance.LogEvent("Cheat Detected","Gold","Add Gold",1);
            OpenShopPanel();
            hackSpin = true;
            return;
        }

        SetGoldPlayer(-priceSpinNormal);

        CloseGashapon();

        newHeroesID.Clear();
        _numberSpin.Clear();

        normalSpinStartA.Clear();
        for (int i = 0; i < HeroesDataManager.instance.heroesList.Count; i++)
        {
            normalSpinStartA.Add(HeroesDataManager.instance.heroesList[i].NormalSpinWeight);
        }
        // Choose returns an index as a float; the float is kept in _numberSpinfloat and the int
        // version picks the hero.
        float _r = Choose(normalSpinStartA);
        _numberSpinfloat.Add(_r);
        _numberSpin.Add((int)_r);
        AddHeroesInTeam(_numberSpin[0]);

        PlayerData.instance.StartHeroesDataWhenSpin();

        gasha_open.SetActive(true);
        gashaponM1.SetActive(true);
        OpenSpinBall(1);
        PlayerData.instance.SaveDataGame();
        GoogleAnalyticsV4.instance.LogEvent("Spin ","SpinNormal",string.Empty,1);
        // "PlaySpin" sums the gold spent on spins. On the first spin it is created with a fixed
        // amount instead of being added to.
        if(ObscuredPrefs.HasKey("PlaySpin")){
            ObscuredInt _playSpin = ObscuredPrefs.GetInt("PlaySpin");
            _playSpin += priceSpinNormal;
            ObscuredPrefs.SetInt("PlaySpin",_playSpin);
        }
        else{
            ObscuredPrefs.SetInt("PlaySpin",1000);
        }
    }

    public List<int> _numberSpin = new List<int>();
    public List<float> _numberSpinfloat = new List<float>();
    /// <summary>
    /// Same flow as SpinNormal with EliteSpinWeight and priceSpinElite. It also opens the shop when
    /// the price field holds 1000 or less, and refuses without a message at 9,121,222 gold or more.
    /// </summary>
    public void SpinElite()
    {
        HidenNewSong();
        HidenNewAlubm();
        if (d_Gold < priceSpinElite || priceSpinElite <= 1000f)
        {
            OpenShopPanel();
            return;
        }

        if ((int)d_Gold >= 9121222){
            return;
        }

        if(hahaha <= 2499){
            SetGoldPlayer(-5000);
            NotificationControl.instance.ShowText("เราเสียใจจริงๆกับสิ่งที่คุณทำลงไป");
            hahaha = 2500;
            hahaha1000 = 1000;
            GoogleAnalyticsV4.instance.LogEvent("Cheat Detected","Gold","Add Gold",1);
            OpenShopPanel();
            hackSpin = true;
            return;
        }

        SetGoldPlayer(-priceSpinElite);

        CloseGashapon();

        newHeroesID.Clear();
        _numberSpin.Clear();
        normalSpinStartA.Clear();
        for (int i = 0; i < HeroesDataManager.instance.heroesList.Count; i++)
        {
            normalSpinStartA.Add(HeroesDataManager.instance.heroesList[i].EliteSpinWeight);
        }
        float _r = Choose(normalSpinStartA);
        _numberSpinfloat.Add(_r);
        _numberSpin.Add((int)_r);
        AddHeroesInTeam(_numberSpin[0]);

        PlayerData.instance.StartHeroesDataWhenSpin();

        gasha_open.SetActive(true);
        gashaponM2.SetActive(true);
        OpenSpinBall(2);
        PlayerData.instance.SaveDataGame();
        GoogleAnalyticsV4.instance.LogEvent("Spin ","SpinElite",string.Empty,1);
        if(ObscuredPrefs.HasKey("PlaySpin")){
            ObscuredInt _playSpin = ObscuredPrefs.GetInt("PlaySpin");
            _playSpin += priceSpinElite;
            ObscuredPrefs.SetInt("PlaySpin",_playSpin);
        }
        else{
            ObscuredPrefs.SetInt("PlaySpin",2500);
        }
    }

    /// <summary>
    /// Draws one hero by ChampionSpinWeight. A stored token pays for the spin; only when no token
    /// is left is priceSpinChampion gold charged.
    /// </summary>
    public void SpinChampion()
    {
        HidenNewSong();
        HidenNewAlubm();
        if ((int)d_Gold >= 9000000){
            return;
        }
        
        if(hahaha10000 <= 9999){
            SetGoldPlayer(-10000);
            NotificationControl.instance.ShowText("เราเสียใจจริงๆกับสิ่งที่คุณทำลงไป");
            hahaha10000 = 10000;
            GoogleAnalyticsV4.instance.LogEvent("Cheat Detected","Gold","Add Gold",1);
            OpenShopPanel();
            hackSpin = true;
            return;
        }

        // TokenChampions(0) only checks: it returns true while at least one token is stored, or on
        // first use when it creates one free token.
        if (TokenChampions(0))
        {

        }
        else
        {
            if (d_Gold < priceSpinChampion)
            {
                OpenShopPanel();
                return;
            }
            SetGoldPlayer(-priceSpinChampion);
        }

        CloseGashapon();

        newHeroesID.Clear();
        _numberSpin.Clear();

        normalSpinStartA.Clear();
        for (int i = 0; i < HeroesDataManager.instance.heroesList.Count; i++)
        {
            normalSpinStartA.Add(HeroesDataManager.instance.heroesList[i].ChampionSpinWeight);
        }
        _numberSpin.Add((int)Choose(normalSpinStartA));
        AddHeroesInTeam(_numberSpin[0]);

        PlayerData.instance.StartHeroesDataWhenSpin();

        gasha_open.SetActive(true);
        gashaponM3.SetActive(true);
        OpenSpinBall(3);
        PlayerData.instance.SaveDataGame();
        GoogleAnalyticsV4.instance.LogEvent("Spin ","SpinFinalist",string.Empty,1);

        // Uses one token after the spin. When the spin was paid in gold the count is already 0,
        // and 0 − 1 is not above zero, so it is stored as 0 again.
        TokenChampions(-1);

        if(ObscuredPrefs.HasKey("PlaySpin")){
            ObscuredInt _playSpin = ObscuredPrefs.GetInt("PlaySpin");
            _playSpin += priceSpinChampion;
            ObscuredPrefs.SetInt("PlaySpin",_playSpin);
        }
        else{
            ObscuredPrefs.SetInt("PlaySpin",10000);
        }
    }

    /// <summary>
    /// Adds the hero at this master-list index to the player's data, remembers its ID in d_spinID
    /// for OpenSpinBall, and saves.
    /// </summary>
    private void AddHeroesInTeam(int _index)
    {
        if (_index >= HeroesDataManager.instance.heroesList.Count)
        {
            return;
        }

        PlayerData.instance.AddHeroesInPlayerData(HeroesDataManager.instance.heroesList[_index].ID);
        d_spinID = HeroesDataManager.instance.heroesList[_index].ID;
        GoogleAnalyticsV4.instance.LogEvent("Hero ","GetHero",d_spinID,1);
        PlayerData.instance.SaveDataGame();
    }

     /// <summary>
     /// Weighted pick: the result is index i with probability probs[i] divided by the sum. Example:
     /// weights [1, 3, 6] give a total of 10; a random value 0.25 makes the point 2.5, which passes
     /// index 0 (2.5 − 1 = 1.5) and lands on index 1 since 1.5 &lt; 3.
     /// </summary>
     float Choose(List<float> probs)
    {
        float total = 0;

        foreach (float elem in probs)
        {
            total += elem;
        }

        float randomPoint = UnityEngine.Random.value * total;

        for (int i = 0; i < probs.Count; i++)
        {
            if (randomPoint < probs[i])
            {
                return i;
            }
            else
            {
                randomPoint -= probs[i];
            }
        }
        // Reached only when rounding leaves the point just past the last weight; it falls back to
        // the last index.
        return probs.Count - 1;
    }

    /// <summary>
    /// Reads the speed slider into noteSpeed and shows it on the debug label.
    /// </summary>
    public void SetUpSpeed()
    {
        noteSpeed = speedSlider.value;
        noteSpeedText.text = "noteSpeed" + noteSpeed.ToString();
    }

    public void SetUpSize()
    {
        noteSize = sizeSlider.value;
        noteSizeText.text = "noteSize" + noteSize.ToString();
    }

    /// <summary>
    /// Restores the saved delay slider position; on first run it stores the middle of the slider
    /// range. Either way SetUpNoteStart then works out noteStart from the slider.
    /// </summary>
    public void GetUpNoteStart()
    {
        if(PlayerPrefs.HasKey("SetNoteStart")){
            delaySlider.value = PlayerPrefs.GetFloat("SetNoteStart");
            noteStartPlayerSet = PlayerPrefs.GetFloat("SetNoteStart");
        }else{
            PlayerPrefs.SetFloat("SetNoteStart",delaySlider.maxValue/2);
        }
        SetUpNoteStart();
    }

    /// <summary>
    /// Slider v maps to noteStart = 0.7 + (v − 4) × 0.1. Example: v = 4 gives 0.7 s, v = 8 gives
    /// 1.1 s and v = 0 gives 0.3 s. The raw slider value is what is saved.
    /// </summary>
    public void SetUpNoteStart()
    {
        PlayerPrefs.SetFloat("SetNoteStart", delaySlider.value);

        float _defaultNoteStart = -4;
        noteStartPlayerSet = _defaultNoteStart + delaySlider.value;
        noteStartPlayerSet = noteStartPlayerSet * 0.1f;
        noteStart = 0.7f;
        noteStart += noteStartPlayerSet;

        // The cast to long cuts off the fraction, so noteStart 1.1 is logged as 1.
        GoogleAnalyticsV4.instance.LogEvent("Setting" ,"SetNoteDelay" ,"SetNoteDelay", (long)noteStart);
    }

    /// <summary>
    /// Clears only the current combo; the song totals d_gameGood and d_gameGreat are kept.
    /// </summary>
    public void RemoveCombo()
    {
        d_gameComboGood = 0;
        d_gameComboGreat = 0;
        gameComboText.text = (d_gameComboGreat + d_gameComboGood).ToString("n0");
    }

    /// <summary>
    /// A good hit raises the current combo and the song's good total by one each.
    /// </summary>
    public void AddComboGood()
    {
        d_gameComboGood += 1;
        gameComboText.text = (d_gameComboGreat + d_gameComboGood).ToString("n0");
        d_gameGood += 1; 
    }

    public void AddComboGreat()
    {
        d_gameComboGreat += 1;
        gameComboText.text = (d_gameComboGood + d_gameComboGreat).ToString("n0");
        d_gameGreat += 1;
    }

    /// <summary>
    /// Bad hits are counted only here; breaking the combo is RemoveCombo's job.
    /// </summary>
    public void AddBad()
    {
        d_gameBad += 1;
    }

    /// <summary>
    /// The slider shows played time as a fraction of the clip. Reaching 0.99 ends the song once,
    /// for example at 118.8 s of a 120 s clip; isResultGame keeps ResultGame from firing again
    /// until OpenResultPanel clears it.
    /// </summary>
    public void SongTimeDisplay()
    {
        if (gameAudio.clip != null)
        {
            songTime.value = (gameAudio.time / gameAudio.clip.length);

            if (songTime.value >= 0.99f && !isResultGame)
            {                
                isResultGame = true;
                ResultGame();
            }   
        }
    }

    public void ShowNameSong(string _ShowText)
    {
        nameSongText.text = _ShowText;
    }

    /// <summary>
    /// Sets the difficulty used in every song key, then starts the song.
    /// </summary>
    public void SetSongClass(string _songClass)
    {
        d_songClass = _songClass;
        StartGame();
    }

    /// <summary>
    /// Stops play, hides fever effects, resets the result animation counters, converts the score to
    /// coins, adds them to the lifetime "PlayGoldScore" total and starts ShowResultScore. The gold
    /// itself is paid out only at the end of that coroutine.
    /// </summary>
    public void OpenResultPanel()
    {
        gameAudio.clip = null;
        gameAudio.Stop();
        isStartGame = false;
        isResultGame = false;
        EffectColtrol.instance.RemoveFeverStage1();
        EffectColtrol.instance.RemoveFeverStage2();
        FansColtroler.instance.CloseEffectFever();

        d_gameGoodLeft = d_gameGood;
        d_gameGreatLeft = d_gameGreat;
        d_gameBadLeft = d_gameBad;
        d_gameGoodShown = 0;
        d_gameGreatShown = 0;
        d_gameBadShown = 0;
        d_gameScoreLeft = 0;
        d_gameScoreShown = 0;
        d_coinLeft = 0;
        d_coinShown = 0;
        d_coin = 0;

        resultPanel.SetActive(true);
        resultPanel_back_bt.SetActive(false);
        resultPanel_play_bt.SetActive(false);

        resultGrade.SetActive(false);

        d_gameScoreLeft = d_gameScore;
        // Example: a score of 500,000 divided by 2000 points per coin gives 250 coins.
        d_coinLeft = (d_gameScoreLeft / d_scorePerCoin);
        d_coin = d_coinLeft;


        if (ObscuredPrefs.HasKey("PlayGoldScore"))
        {
            ObscuredInt _playGoldScore = ObscuredPrefs.GetInt("PlayGoldScore");
            _playGoldScore += (int)d_coinLeft;
            ObscuredPrefs.SetInt("PlayGoldScore", _playGoldScore);
        }
        else
        {
            ObscuredPrefs.SetInt("PlayGoldScore", (int)d_coinLeft);
        }

        resultGeart.text = "0";
        resultGood.text = "0";
        resultBad.text = "0";
        resultScore.text = "0";
        resultCoin.text = "0";
        // The result title reuses the in-game song label, which ShowNameSong filled with name and
        // class.
        resultSongName.text = nameSongText.text;
        
        resultGradePerfect.SetActive(false);
        resultGradeS.SetActive(false);
        resultGradeA.SetActive(false);
        resultGradeB.SetActive(false);
        resultGradeC.SetActive(false);
        StartCoroutine("ShowResultScore");
    }

    private ObscuredFloat d_gameScoreShown = 0;
    private ObscuredFloat d_coinLeft = 0;
    private ObscuredFloat d_coinShown = 0;
    private ObscuredFloat d_coin = 0;

    /// <summary>
    /// Points needed for one coin of reward.
    /// </summary>
    private ObscuredFloat d_scorePerCoin = 2000;

    /// <summary>
    /// Animates the results in three stages (hit counts, score, coins), each finished early by a
    /// touch, then grades the run, stores best score and grade, may announce the next class, pays
    /// the coins and finally shows the buttons.
    /// </summary>
    IEnumerator ShowResultScore()
    {
        bool isCountGoodBad = true;
        bool isCountScore = true;
        bool isCountCoin = true;
        while (isCountGoodBad)
        {
            if(Input.touchCount > 0){
                isCountGoodBad = false;
            }

            // Counts go up by 10 per frame and the last step is clamped. Example: 25 greats show
            // 10, 20, then 25 because 30 is not below 25, with -5 left, which ends this counter.
            if (d_gameGreatLeft > 0)
            {
                d_gameGreatLeft -= 10;
                d_gameGreatShown += 10;

                if (d_gameGreatShown < d_gameGreat)
                {
                    resultGeart.text = d_gameGreatShown.ToString("N0");
                }
                else
                {
                    resultGeart.text = d_gameGreat.ToString("N0");
                }
                
            }

            if (d_gameGoodLeft > 0)
            {
                d_gameGoodLeft -= 10;
                d_gameGoodShown += 10;

                if (d_gameGoodShown < d_gameGood)
                {
                    resultGood.text = d_gameGoodShown.ToString("N0");
                }
                else
                {
                    resultGood.text = d_gameGood.ToString("N0");
                }
                
            }

            if (d_gameBadLeft > 0)
            {
                d_gameBadLeft -= 10;
                d_gameBadShown += 10;

                if (d_gameBadShown < d_gameBad)
                {
                    resultBad.text = d_gameBadShown.ToString("N0");
                }
                else
                {
                    resultBad.text = d_gameBad.ToString("N0");
                }
                
            }

            if (d_gameBadLeft <= 0 && d_gameGoodLeft <= 0 && d_gameGreatLeft <= 0)
            {
                isCountGoodBad = false;
            }
            yield return null;
        }

        // Final counts are written in case a touch cut the animation short.
        resultGeart.text = d_gameGreat.ToString("N0");
        resultGood.text = d_gameGood.ToString("N0");
        resultBad.text = d_gameBad.ToString("N0");
        while (isCountScore)
        {
            if(Input.touchCount > 0){
                isCountScore = false;
            }
            // Score and coins go up by 10,000 per frame; 55,000 takes six frames, and the last
            // frame shows the exact value.
            if (d_gameScoreLeft > 0)
            {
                d_gameScoreShown += 10000;
                d_gameScoreLeft -= 10000;
                resultScore.text = d_gameScoreShown.ToString("n0");
            }
            else
            {
                resultScore.text = d_gameScore.ToString("n0");
            }

            if (d_gameScoreLeft <= 0)
            {
                isCountScore = false;
                resultScore.text = d_gameScore.ToString("n0");
            }
            yield return null;
        }

        resultScore.text = d_gameScore.ToString("n0");
        GoogleAnalyticsV4.instance.LogEvent("ResultScore ","ResultScore",songId + d_songClass,Convert.ToInt64(d_gameScore));
        while (isCountCoin)
        {
            if(Input.touchCount > 0){
                isCountCoin = false;
            }
            if (d_coinLeft > 0)
            {
                d_coinShown += 10000;
                d_coinLeft -= 10000;
                resultCoin.text = d_coinShown.ToString("n0");
            }
            else
            {
                resultCoin.text = ((int)d_coin).ToString("n0");
            }

            if (d_coinLeft <= 0)
            {
                isCountCoin = false;
                resultCoin.text = ((int)d_coin).ToString("n0");
            }
            yield return null;
        }


        resultGrade.SetActive(true);

        // Grade percentage is hits over chart notes. Example: 92 good plus great out of 100 gives
        // 92, an A (90 up to below 95).
        d_gamePlayGrade = (float)(d_gameGreat + d_gameGood) / d_maxComboInGame;
        d_gamePlayGrade *= 100;

        float minS = 95;
        float topS = 100;

        float minA = 90;
        float topA = 95;

        float minB = 80;
        float topB = 90;

        float minC = 60;
        float topC = 80;

        float minD = 20;
        float topD = 60;

        float minF = 0;
        float topF = 20;

        // Perfect needs good plus great to reach the note total with zero bad hits and a positive
        // total, and then shows its own object instead of the grade sprite.
        if (((d_gameGreat + d_gameGood) >= d_maxComboInGame) && d_gameBad == 0 && d_maxComboInGame > 0)
        {
            resultGrade.SetActive(false);
            resultGradePerfect.SetActive(true);
            resultGradeS.SetActive(false);
            resultGradeA.SetActive(false);
            resultGradeB.SetActive(false);
            resultGradeC.SetActive(false);
        }
        else if (d_gamePlayGrade >= minS && d_gamePlayGrade < topS)
        {
            resultGrade.GetComponent<Image>().sprite = resultGradeSpriteS;
            resultGradeS.SetActive(true);
            resultGradeA.SetActive(false);
            resultGradeB.SetActive(false);
            resultGradeC.SetActive(false);
        }
        else if (d_gamePlayGrade >= minA && d_gamePlayGrade < topA)
        {
            resultGrade.GetComponent<Image>().sprite = resultGradeSpriteA;
            resultGradeS.SetActive(false);
            resultGradeA.SetActive(true);
            resultGradeB.SetActive(false);
            resultGradeC.SetActive(false);
        }
        else if (d_gamePlayGrade >= minB && d_gamePlayGrade < topB)
        {
            resultGrade.GetComponent<Image>().sprite = resultGradeSpriteB;
            resultGradeS.SetActive(false);
            resultGradeA.SetActive(false);
            resultGradeB.SetActive(true);
            resultGradeC.SetActive(false);
        }
        else if (d_gamePlayGrade >= minC && d_gamePlayGrade < topC)
        {
            resultGrade.GetComponent<Image>().sprite = resultGradeSpriteC;
            resultGradeS.SetActive(false);
            resultGradeA.SetActive(false);
            resultGradeB.SetActive(false);
            resultGradeC.SetActive(true);
        }
        else if (d_gamePlayGrade >= minD && d_gamePlayGrade < topD)
        {
            resultGrade.GetComponent<Image>().sprite = resultGradeSpriteD;
        }
        else if (d_gamePlayGrade >= minF && d_gamePlayGrade < topF)
        {
            resultGrade.GetComponent<Image>().sprite = resultGradeSpriteF;
        }
        else
        {
            resultGrade.GetComponent<Image>().sprite = resultGradeSpriteF;
        }

        // After a short pause the grade objects are set once more, so the perfect or letter object
        // is active when the buttons appear.
        yield return new WaitForSeconds(0.2f);

        if (((d_gameGreat + d_gameGood) >= d_maxComboInGame) && d_gameBad == 0 && d_maxComboInGame > 0)
        {
            resultGradePerfect.SetActive(true);
            resultGradeS.SetActive(false);
            resultGradeA.SetActive(false);
            resultGradeB.SetActive(false);
            resultGradeC.SetActive(false);
        }
        if (d_gamePlayGrade >= minS && d_gamePlayGrade < topS)
        {
            resultGradeS.SetActive(true);
            resultGradeA.SetActive(false);
            resultGradeB.SetActive(false);
            resultGradeC.SetActive(false);
        }
        else if (d_gamePlayGrade >= minA && d_gamePlayGrade < topA)
        {
            resultGradeS.SetActive(false);
            resultGradeA.SetActive(true);
            resultGradeB.SetActive(false);
            resultGradeC.SetActive(false);
        }
        else if (d_gamePlayGrade >= minB && d_gamePlayGrade < topB)
        {
            resultGradeS.SetActive(false);
            resultGradeA.SetActive(false);
            resultGradeB.SetActive(true);
            resultGradeC.SetActive(false);
        }
        else if (d_gamePlayGrade >= minC && d_gamePlayGrade < topC)
        {
            resultGradeS.SetActive(false);
            resultGradeA.SetActive(false);
            resultGradeB.SetActive(false);
            resultGradeC.SetActive(true);
        }

        // Keys take the form "Score_" + class + "_" + songId. The grade is written only when there
        // was no score yet or the new score ties or beats the stored one, so grade and best score
        // always come from the same run.
        if (PlayerPrefs.HasKey("Score_" + d_songClass + "_" + songId))
        {
            if (PlayerPrefs.GetInt("Score_" + d_songClass + "_" + songId) <= (int)d_gameScore)
            {
                PlayerPrefs.SetInt("Score_" + d_songClass + "_" + songId, (int)d_gameScore);
                if (((d_gameGreat + d_gameGood) >= d_maxComboInGame) && d_gameBad == 0 && d_maxComboInGame > 0)
                {
                    PlayerPrefs.SetString("Grade_" + d_songClass + "_" + songId, "P");
                }
                else if (d_gamePlayGrade >= minS && d_gamePlayGrade <= topS)
                {
                    PlayerPrefs.SetString("Grade_" + d_songClass + "_" + songId, "S");
                }
                else if (d_gamePlayGrade >= minA && d_gamePlayGrade < topA)
                {
                    PlayerPrefs.SetString("Grade_" + d_songClass + "_" + songId, "A");
                }
                else if (d_gamePlayGrade >= minB && d_gamePlayGrade < topB)
                {
                    PlayerPrefs.SetString("Grade_" + d_songClass + "_" + songId, "B");
                }
                else if (d_gamePlayGrade >= minC && d_gamePlayGrade < topC)
                {
                    PlayerPrefs.SetString("Grade_" + d_songClass + "_" + songId, "C");
                }
                else if (d_gamePlayGrade >= minD && d_gamePlayGrade < topD)
                {
                    PlayerPrefs.SetString("Grade_" + d_songClass + "_" + songId, "D");
                }
                else if (d_gamePlayGrade >= minF && d_gamePlayGrade < topF)
                {
                    PlayerPrefs.SetString("Grade_" + d_songClass + "_" + songId, "F");
                }
            }
            else
            {

            }
        }
        else
        {
            PlayerPrefs.SetInt("Score_" + d_songClass + "_" + songId, (int)d_gameScore);
            if (((d_gameGreat + d_gameGood) >= d_maxComboInGame) && d_gameBad == 0 && d_maxComboInGame > 0)
            {
                PlayerPrefs.SetString("Grade_" + d_songClass + "_" + songId, "P");
            }
            else if (d_gamePlayGrade >= minS && d_gamePlayGrade < topS)
            {
                PlayerPrefs.SetString("Grade_" + d_songClass + "_" + songId, "S");
            }
            else if (d_gamePlayGrade >= minA && d_gamePlayGrade < topA)
            {
                PlayerPrefs.SetString("Grade_" + d_songClass + "_" + songId, "A");
            }
            else if (d_gamePlayGrade >= minB && d_gamePlayGrade < topB)
            {
                PlayerPrefs.SetString("Grade_" + d_songClass + "_" + songId, "B");
            }
            else if (d_gamePlayGrade >= minC && d_gamePlayGrade < topC)
            {
                PlayerPrefs.SetString("Grade_" + d_songClass + "_" + songId, "C");
            }
            else if (d_gamePlayGrade >= minD && d_gamePlayGrade < topD)
            {
                PlayerPrefs.SetString("Grade_" + d_songClass + "_" + songId, "D");
            }
            else if (d_gamePlayGrade >= minF && d_gamePlayGrade < topF)
            {
                PlayerPrefs.SetString("Grade_" + d_songClass + "_" + songId, "F");
            }
        }


        // While the Hard class has no stored score, a Normal grade of P, S or A earned on a Normal
        // run shows the new-class pop-up.
        if (!PlayerPrefs.HasKey("Score_Hard_" + songId))
        {
            bool _hardOpen = false;
            switch (PlayerPrefs.GetString("Grade_Normal_" + songId))
            {
                case "P":
                    _hardOpen = true;
                    break;
                case "S":
                    _hardOpen = true;
                    break;
                case "A":
                    _hardOpen = true;
                    break;
                default:
                    _hardOpen = false;
                    break;
            }

            if (_hardOpen)
            {
                if (d_songClass == "Normal")
                {
                    ShowNextClass();
                }
            }
        }

        // Coins are paid after the grade is stored. The cast cuts off fractions, so 250.9 coins
        // pays 250.
        SetGoldPlayerWhenEnd((int)d_coin);

        yield return new WaitForSeconds(0.5f);
        resultPanel_back_bt.SetActive(true);
        resultPanel_play_bt.SetActive(true);
    }

    #endregion

    #region NEW Heroes

    /// <summary>
    /// Team-wide version: it adds the song element's stat over every selected hero in the master
    /// list and adds up the levels of the selected owned heroes. A song type outside the four
    /// elements gives a bonus of 1.
    /// </summary>
    public void CheckHeroesMultiplyScore()
    {
        d_multiplyScore = 0;
        d_multiplyLevel = 0;
        switch (d_songType)
        {
            case "Flame":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.isSelect == true).ToList();
                _heroesDataList.ForEach(item => d_multiplyScore += item.Flame);
                break;
            case "Snow":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.isSelect == true).ToList();
                _heroesDataList.ForEach(item => d_multiplyScore += item.Snow);
                break;
            case "Darkness":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.isSelect == true).ToList();
                _heroesDataList.ForEach(item => d_multiplyScore += item.Darkness);
                break;
            case "Light":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.isSelect == true).ToList();
                _heroesDataList.ForEach(item => d_multiplyScore += item.Light);
                break;
            default:
                d_multiplyScore = 1;
                break;
        }

        var _selectedHeroes = PlayerData.instance.ownHeroesList.Where(item => item.isSelect == true).ToList();
        foreach(OwnHeroes _hero in _selectedHeroes)
        {
            d_multiplyLevel += _hero.Level;
        }
    }

    /// <summary>
    /// Slot 1 bonus: the song element's stat of the hero in ownHeroesOnStage[0], plus that hero's
    /// level. The level is read from _heroesDataList, so with an unknown song type it comes from
    /// whatever the last lookup left there.
    /// </summary>
    public void CheckHeroesMultiplyScoreA()
    {
        d_multiplyScoreA = 0;
        d_multiplyLevelA = 0;
        switch (d_songType)
        {
            case "Flame":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[0].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreA = item.Flame);
                break;
            case "Snow":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[0].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreA = item.Snow);
                break;
            case "Darkness":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[0].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreA = item.Darkness);
                break;
            case "Light":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[0].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreA = item.Light);
                break;
            default:
                d_multiplyScoreA = 0;
                break;
        }

        _heroesDataList.ForEach(item => d_multiplyLevelA = item.Level);
    }

    /// <summary>
    /// Same as CheckHeroesMultiplyScoreA for the hero in stage slot 2 (index 1).
    /// </summary>
    public void CheckHeroesMultiplyScoreB()
    {
        d_multiplyScoreB = 0;
        d_multiplyLevelB = 0;
        switch (d_songType)
        {
            case "Flame":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[1].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreB = item.Flame);
                break;
            case "Snow":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[1].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreB = item.Snow);
                break;
            case "Darkness":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[1].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreB = item.Darkness);
                break;
            case "Light":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[1].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreB = item.Light);
                break;
            default:
                d_multiplyScoreA = 0;
                break;
        }

        _heroesDataList.ForEach(item => d_multiplyLevelB = item.Level);
    }

    /// <summary>
    /// Same lookup for stage slot 3, index 2 of ownHeroesOnStage.
    /// </summary>
    public void CheckHeroesMultiplyScoreC()
    {
        d_multiplyScoreC = 0;
        d_multiplyLevelC = 0;
        switch (d_songType)
        {
            case "Flame":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[2].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreC = item.Flame);
                break;
            case "Snow":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[2].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreC = item.Snow);
                break;
            case "Darkness":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[2].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreC = item.Darkness);
                break;
            case "Light":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[2].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreC = item.Light);
                break;
            default:
                d_multiplyScoreC = 0;
                break;
        }

        _heroesDataList.ForEach(item => d_multiplyLevelC = item.Level);
    }

    /// <summary>
    /// Same lookup for stage slot 4, index 3 of ownHeroesOnStage.
    /// </summary>
    public void CheckHeroesMultiplyScoreD()
    {
        d_multiplyScoreD = 0;
        d_multiplyLevelD = 0;
        switch (d_songType)
        {
            case "Flame":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[3].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreD = item.Flame);
                break;
            case "Snow":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[3].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreD = item.Snow);
                break;
            case "Darkness":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[3].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreD = item.Darkness);
                break;
            case "Light":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[3].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreD = item.Light);
                break;
            default:
                d_multiplyScoreD = 0;
                break;
        }

        _heroesDataList.ForEach(item => d_multiplyLevelD = item.Level);
    }

    /// <summary>
    /// Same lookup for stage slot 5 (index 4); an unknown song type gives a bonus of 1 here.
    /// </summary>
    public void CheckHeroesMultiplyScoreE()
    {
        d_multiplyScoreE = 0;
        d_multiplyLevelE = 0;
        switch (d_songType)
        {
            case "Flame":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[4].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreE = item.Flame);
                break;
            case "Snow":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[4].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreE = item.Snow);
                break;
            case "Darkness":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[4].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreE = item.Darkness);
                break;
            case "Light":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[4].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreE = item.Light);
                break;
            default:
                d_multiplyScoreE = 1;
                break;
        }

        _heroesDataList.ForEach(item => d_multiplyLevelE = item.Level);
    }

    /// <summary>
    /// Same lookup for stage slot 6 (index 5); an unknown song type gives a bonus of 1 here.
    /// </summary>
    public void CheckHeroesMultiplyScoreF()
    {
        d_multiplyScoreF = 0;
        d_multiplyLevelF = 0;
        switch (d_songType)
        {
            case "Flame":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[5].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreF = item.Flame);
                break;
            case "Snow":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[5].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreF = item.Snow);
                break;
            case "Darkness":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[5].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreF = item.Darkness);
                break;
            case "Light":
                _heroesDataList = HeroesDataManager.instance.heroesList.Where(item => item.ID == ownHeroesOnStage[5].ID).ToList();
                _heroesDataList.ForEach(item => d_multiplyScoreF = item.Light);
                break;
            default:
                d_multiplyScoreF = 1;
                break;
        }

        _heroesDataList.ForEach(item => d_multiplyLevelF = item.Level);
    }

    /// <summary>
    /// Swaps the hero IDs of two team drop zones and redraws both; both indices must be valid in
    /// heroInTeamOnManage.
    /// </summary>
    public void SwapHeroOnStage(int oldIndex, int newIndex)
    {
        string _id = heroInTeamOnManage[oldIndex].id;
        heroInTeamOnManage[oldIndex].id = heroInTeamOnManage[newIndex].id;
        heroInTeamOnManage[newIndex].id = _id;

        heroInTeamOnManage[oldIndex].InitOnstage(heroInTeamOnManage[oldIndex].id);
        heroInTeamOnManage[newIndex].InitOnstage(heroInTeamOnManage[newIndex].id);

    }

    #endregion

    #region Button

    /// <summary>
    /// Returns to the main menu: it hides the other panels, stops the song, refreshes songs, gold
    /// and album unlocks, and turns the canvases so only menu, settings and gacha render. It also
    /// logs large gold totals and clears gold at 9,000,000 or more.
    /// </summary>
    public void OpenMainMenu()
    {
        GoogleAnalyticsV4.instance.LogScreen("OpenMainMenu");
        settingPanel.SetActive(false);
        mainMenuPanel.SetActive(true);
        mainGamePanel.SetActive(false);
        resultPanel.SetActive(false);
        songDetail.SetActive(false);

        resultPanel_back_bt.SetActive(false);
        resultPanel_play_bt.SetActive(false);

        mainManagerPanel.SetActive(false);
        profilePanel.SetActive(false);
        gashaponPanel.SetActive(false);

        gameAudio.clip = null;
        isStartGame = false;
        gameAudio.Stop();

        TutorialGame.instance.tutorialPanel.SetActive(false);
        SongDataManager.instance.ReCheckSongList();
        SetGoldPlayer(0);

        // Turning the view panel off and on again makes its OnDisable and OnEnable handlers run
        // once more.
        viewPanel.SetActive(false);
        viewPanel.SetActive(true);
        albumPanel.SetActive(false);

        playerHack.SetActive(false);
        lossData.SetActive(false);

        // The first call starts the menu music; later calls only play the button sound.
        if (checkStart)
        {
            GameSoundManager.instance.ButtonEffect();
        }
        else
        {
            checkStart = true;
            GameSoundManager.instance.GetUpBGMEffect();
            GameSoundManager.instance.StartSoundBMG();
        }

        GameSoundManager.instance.OpenSound();

        settingPanel.GetComponent<Canvas>().enabled = true;

        mainMenuPanel.GetComponent<Canvas>().enabled = true;
        mainGamePanel.GetComponent<Canvas>().enabled = false;
        gashaponPanel.GetComponent<Canvas>().enabled = true;

        AlbumControl.instance.CheckUnlock();

        // Also creates the first free champion token if none is stored yet.
        TokenChampions(0);

        if(d_Gold >= 1000000 && PlayerData.instance.ownHeroesList.Count <= 15){
            GoogleAnalyticsV4.instance.LogEvent("Warning","GoldAndHeroes",d_Gold.ToString(),1);
        }
        else if(d_Gold >= 1000000){
            GoogleAnalyticsV4.instance.LogEvent("Warning","Gold",d_Gold.ToString(),1);
        }


        // At 9,000,000 gold or more, gold is set to zero and PlayerData's hack handling runs.
        if((int)d_Gold >= 9000000){

            d_Gold = 0;
            PlayerData.instance.PlayerHack();
        }
    }

    /// <summary>
    /// Shows only the team manager panel, closes pop-ups and unlock notices, and clears pending
    /// hide timers.
    /// </summary>
    public void OpenUIManager()
    {
        GoogleAnalyticsV4.instance.LogScreen("OpenManager");
        settingPanel.SetActive(false);
        mainMenuPanel.SetActive(false);
        mainGamePanel.SetActive(false);
        resultPanel.SetActive(false);
        songDetail.SetActive(false);
        giveupPanel.SetActive(false);
        mainManagerPanel.SetActive(true);

        resultPanel_back_bt.SetActive(false);
        resultPanel_play_bt.SetActive(false);

        profilePanel.SetActive(false);
        gashaponPanel.SetActive(false);
        newClassPopUp.SetActive(false);

        unlockNewSong.SetActive(false);
        unlockNewAlbum.SetActive(false);

        GameSoundManager.instance.ButtonEffect();
        HidenNewSong();
        HidenNewAlubm();
    }

    /// <summary>
    /// Hides every gacha stage and cancels the delayed reveal, so a character page from the last
    /// spin cannot pop up over a new one.
    /// </summary>
    public void CloseGashapon()
    {
        gasha_open.SetActive(false);
        gashaponM1.SetActive(false);
        gashaponM2.SetActive(false);
        gashaponM3.SetActive(false);
        pageGashapon.SetActive(false);
        gashaShowCharacter.SetActive(false);
        CancelInvoke("OpemShowCharacter");
        unlockNotiPanel.SetActive(false);
        GameSoundManager.instance.ButtonEffect();
    }

    /// <summary>
    /// Skips the ball animation and shows the drawn character at once, cancelling the timed reveal.
    /// </summary>
    public void NextShowGashaponCharacter()
    {
        gashaponM1.SetActive(false);
        gashaponM2.SetActive(false);
        gashaponM3.SetActive(false);
        pageGashapon.SetActive(false);
        gashaShowCharacter.SetActive(true);
        unlockNotiPanel.SetActive(true);
        CancelInvoke("OpemShowCharacter");
        GameSoundManager.instance.ButtonEffect();
    }

    /// <summary>
    /// Looks up sprite and name for d_spinID, so AddHeroesInTeam must run first. ballType 1 to 3
    /// picks the normal, elite or champion ball, and the reveal follows after three seconds unless
    /// cancelled.
    /// </summary>
    public void OpenSpinBall(int ballType)
    {
        Sprite _spinSprite = null;
        string _stringName = null;

        SongDataManager.instance.ReCheckSongList();
        AlbumControl.instance.CheckUnlock();

        var _heroes = HeroesDataManager.instance.heroesList.Where(item => item.ID == d_spinID).ToList();
        _heroes.ForEach(item => _spinSprite = item.stageSprite);
        _heroes.ForEach(item => _stringName = item.Name);

        character_name.text = _stringName;

        gasha_open.SetActive(true);
        switch (ballType){
            case 1 :
                gashaponM1.SetActive(true);
                chara_blackM1.sprite = _spinSprite;
                chara_OpenBall.sprite = _spinSprite;
                break;
            case 2 :
                gashaponM2.SetActive(true);
                chara_blackM2.sprite = _spinSprite;
                chara_OpenBall.sprite = _spinSprite;
                break;
            case 3 :
                gashaponM3.SetActive(true);
                chara_blackM3.sprite = _spinSprite;
                chara_OpenBall.sprite = _spinSprite;
                break;
        }
        Invoke("OpemShowCharacter", 3f);
    }

    /// <summary>
    /// Timed end of the ball animation: it hides the balls and shows the character and the unlock
    /// notice.
    /// </summary>
    public void OpemShowCharacter()
    {
        gashaShowCharacter.SetActive(true);
        gashaponM1.SetActive(false);
        gashaponM2.SetActive(false);
        gashaponM3.SetActive(false);
        unlockNotiPanel.SetActive(true);
        CancelInvoke("OpemShowCharacter");
        GameSoundManager.instance.ButtonEffect();
    }

    /// <summary>
    /// Locked icons are ignored. For unlocked ones the profile shows the master-list entry for the
    /// icon's ID; the four element stats are cut to ints for the star displays, and a matching
    /// entry must exist.
    /// </summary>
    public void OpenProfileHero(GameObject bt)
    {
        if (!bt.GetComponent<IconCharacterControl>().isUnlockHeroes)
        {
            return;
        }

        mainMenuPanel.SetActive(false);
        mainGamePanel.SetActive(false);
        resultPanel.SetActive(false);
        songDetail.SetActive(false);
        giveupPanel.SetActive(false);
        resultPanel_back_bt.SetActive(false);
        resultPanel_play_bt.SetActive(false);

        mainManagerPanel.SetActive(true);
        profilePanel.SetActive(true);
        gashaponPanel.SetActive(false);

        string btID = bt.GetComponent<IconCharacterControl>().idIcon;

        _data = HeroesDataManager.instance.heroesList.Where(item => item.ID == btID).ToList();

        
        int _flame = 0;
        int _light = 0;
        int _snow = 0;
        int _dark = 0;

        _flame = (int)_data[0].Flame;
        _light = (int)_data[0].Light;
        _snow = (int)_data[0].Snow;
        _dark = (int)_data[0].Darkness;

        profileImage.sprite = _data[0].stageSprite;
        profileName.text = _data[0].Name;

        profileLevel.text = _data[0].Level.ToString("N0");

        profileFlame.Count(_flame);
        profileLight.Count(_light);
        profileSnow.Count(_snow);
        profileDarkNess.Count(_dark);
        GameSoundManager.instance.ButtonEffect();
        GoogleAnalyticsV4.instance.LogEvent("UI ","SelectHeroProfile",_data[0].Name,1);
    }

    /// <summary>
    /// Shows only the play panel, enables only its canvas and stops the menu music.
    /// </summary>
    public void OpenGamePlay()
    {
        GoogleAnalyticsV4.instance.LogScreen("OpenGamePlay");
        settingPanel.SetActive(false);
        mainMenuPanel.SetActive(false);
        mainGamePanel.SetActive(true);
        resultPanel.SetActive(false);
        songDetail.SetActive(false);
        giveupPanel.SetActive(false);
        resultPanel_back_bt.SetActive(false);
        resultPanel_play_bt.SetActive(false);

        profilePanel.SetActive(false);
        gashaponPanel.SetActive(false);

        countForStart.SetActive(false);

        settingPanel.GetComponent<Canvas>().enabled = false;

        mainMenuPanel.GetComponent<Canvas>().enabled = false;
        mainGamePanel.GetComponent<Canvas>().enabled = true;
        gashaponPanel.GetComponent<Canvas>().enabled = false;

        GameSoundManager.instance.StopSoundBMG();
        GameSoundManager.instance.ButtonEffect();
    }

    /// <summary>
    /// Opens the gacha page with every ball hidden, and shows "Free" on the champion button while a
    /// token exists; the first visit creates that token. It applies the same 9,000,000 gold limit
    /// as OpenMainMenu.
    /// </summary>
    public void OpenGashapon()
    {
        GoogleAnalyticsV4.instance.LogScreen("OpenGashapon");
        mainMenuPanel.SetActive(false);
        mainGamePanel.SetActive(false);
        resultPanel.SetActive(false);
        songDetail.SetActive(false);
        giveupPanel.SetActive(false);
        resultPanel_back_bt.SetActive(false);
        resultPanel_play_bt.SetActive(false);

        profilePanel.SetActive(false);
        gashaponPanel.SetActive(true);

        CloseGashapon();
        pageGashapon.SetActive(true);

        GameSoundManager.instance.ButtonEffect();

        if (TokenChampions(0))
        {
            buttonsChampoinPrice.text = "Free";
        }
        else
        {
            buttonsChampoinPrice.text = "10,000";
        }

        if((int)d_Gold >= 9000000){
            d_Gold = 0;
            PlayerData.instance.PlayerHack();
        }
    }

    public void OpenAlbumPanel()
    {
        mainMenuPanel.SetActive(false);
        albumPanel.SetActive(true);
        AlbumControl.instance.CheckUnlock();
        GoogleAnalyticsV4.instance.LogScreen("OpenAlbum");
        GameSoundManager.instance.ButtonEffect();
    }

    public void OpenShopPanel()
    {
        shopShowPanel.SetActive(true);
        GoogleAnalyticsV4.instance.LogScreen("OpenShop");
        PlayCointSound();
    }

    /// <summary>
    /// Opens the detail page for a song and makes it the current songId for the next StartGame.
    /// </summary>
    public void OpenPosterList(string _id)
    {
        mainMenuPanel.SetActive(false);
        mainGamePanel.SetActive(false);

        songDetail.SetActive(true);
        SongDetail.instance.OpenSongDetail(_id);
        songId = _id;

        gashaponPanel.SetActive(false);
        GameSoundManager.instance.ButtonEffect();
    }

    
    /// <summary>
    /// Exiting from the pause prompt counts as giving up: no reward, and the result panel opens.
    /// </summary>
    public void OpenExitGame()
    {
        GameSoundManager.instance.ButtonEffect();
        GiveUp();
    }

    public void ExitGame()
    {
        GameSoundManager.instance.ButtonEffect();
        GoogleAnalyticsV4.instance.LogScreen("ExitGame");
        Application.Quit();
    }

    /// <summary>
    /// Adds or removes gold, saves and refreshes the labels; a notification is shown only for
    /// gains. A single gain of 300,000 or more sets gold to 0 instead. A gain of 9,999,999 or more
    /// passes that check too, so gold ends at exactly 9,999,999.
    /// </summary>
    public void SetGoldPlayer(ObscuredInt _gold)
    {
        if(_gold > 0){
            NotificationControl.instance.ShowText("คุณได้รับ "+_gold.ToString("N0") + " gold");
        }
        else{

        }

        // Negative amounts are how spin prices are charged; nothing here stops gold from going
        // below zero.
        d_Gold += _gold;
        if(_gold >= 300000){
            d_Gold = 0;
            NotificationControl.instance.ShowText("คุณกำลังทำอะไร");
            GoogleAnalyticsV4.instance.LogEvent("Cheat Detected","Gold","added more than 300,000",1);
        }
        if(_gold >= 9999999){
            d_Gold = 9999999;
            NotificationControl.instance.ShowText("ถึงขีดจำกัดของการสะสม Gold แล้ว");
            GoogleAnalyticsV4.instance.LogEvent("Warning","Gold more than 9999999",d_Gold.ToString(),1);
        }
        PlayerData.instance.SaveDataGame();
        goldText.text = d_Gold.ToString("N0");
        goldTextInGacha.text = d_Gold.ToString("N0");
        goldTextInShop.text = d_Gold.ToString("N0");
    }

    /// <summary>
    /// End-of-song payout: it adds the coins without a notification, and a payout of 300,000 or
    /// more sets gold to 0. The labels are written before that check.
    /// </summary>
    public void SetGoldPlayerWhenEnd(ObscuredInt _gold)
    {
        
        d_Gold += _gold;
        goldText.text = d_Gold.ToString("N0");
        goldTextInGacha.text = d_Gold.ToString("N0");
        goldTextInShop.text = d_Gold.ToString("N0");
        if(_gold >= 300000){
            d_Gold = 0;
            NotificationControl.instance.ShowText("คุณกำลังทำอะไร");
            GoogleAnalyticsV4.instance.LogEvent("Cheat Detected","Gold","added more than 300,000(endgame)",1);
        }
        PlayerData.instance.SaveDataGame();
    }

    /// <summary>
    /// Adds gold with a caller-supplied notification text and saves, with no size limits.
    /// </summary>
    public void SetGoldPlayerAndText(string _text ,ObscuredInt _gold)
    {
        NotificationControl.instance.ShowText(_text + " "+_gold.ToString("N0") + " gold");
        d_Gold += _gold;
        goldText.text = d_Gold.ToString("N0");
        goldTextInGacha.text = d_Gold.ToString("N0");
        goldTextInShop.text = d_Gold.ToString("N0");
        PlayerData.instance.SaveDataGame();
    }

    /// <summary>
    /// Fills in fixed results and runs the normal ending: 11 hits out of 100 notes gives 11%, an F,
    /// and 500,000 points gives 250 coins.
    /// </summary>
    public void TestScore()
    {
        d_gameScore = 500000;
        d_gameGreat = 10;
        d_gameGood = 1;
        d_gameBad = 89;
        d_maxComboInGame = 100;
        ResultGame();
    }

    public void OpenSettingPanel()
    {
        GoogleAnalyticsV4.instance.LogScreen("OpenSetting");
        mainMenuPanel.SetActive(true);
        settingPanel.SetActive(true);
        GameSoundManager.instance.ButtonEffect();
    }

    /// <summary>
    /// Hides all menus for the tutorial; the main menu is hidden again after 0.5 s by
    /// HidenTutorial.
    /// </summary>
    public void OpenTutorialGame()
    {
        GoogleAnalyticsV4.instance.LogScreen("OpenTutorial");
        mainMenuPanel.SetActive(true);
        mainGamePanel.SetActive(false);
        resultPanel.SetActive(false);
        songDetail.SetActive(false);
        giveupPanel.SetActive(false);
        resultPanel_back_bt.SetActive(false);
        resultPanel_play_bt.SetActive(false);

        profilePanel.SetActive(false);
        gashaponPanel.SetActive(false);

        settingPanel.SetActive(false);
        mainMenuPanel.SetActive(false);
        Invoke("HidenTutorial", 0.5f);
        settingPanel.SetActive(false);
        albumPanel.SetActive(false);
    }

    /// <summary>
    /// Shows the new-hero line and hides the duplicate-hero line; OpenSameHeroText does the
    /// opposite.
    /// </summary>
    public void OpenNewHeroText(string _Text)
    {
        gacharSameHero.gameObject.SetActive(false);
        gacharNewHero.gameObject.SetActive(true);
        gacharNewHero.text = _Text;
    }

    public void OpenSameHeroText(string _Text)
    {
        gacharSameHero.gameObject.SetActive(true);
        gacharNewHero.gameObject.SetActive(false);
        gacharSameHero.text = _Text;

    }


    #endregion

    #region GamePlay Function0

    public void HidenTutorial()
    {
        mainMenuPanel.SetActive(false);
    }

    /// <summary>
    /// Shows a fixed notification text for a new stage.
    /// </summary>
    public void ShowUnLockNewSong()
    {
        NotificationControl.instance.ShowText("ได้รับด่านใหม่");
    }

    /// <summary>
    /// Each pop-up hides itself after 10 s unless its Hiden method runs first, and that method also
    /// cancels the pending timer.
    /// </summary>
    public void ShowNextClass()
    {
        newClassPopUp.SetActive(true);
        Invoke("HidenNextClass", 10);
    }

    public void HidenNextClass()
    {
        CancelInvoke("HidenNextClass");
        newClassPopUp.SetActive(false);
    }

    public void ShowNewSong(string _text)
    {
        unlockNewSong.SetActive(true);
        unlockNewSongText.text = "ได้รับเพลง " +_text;
        Invoke("HidenNewSong", 10);
    }

    public void HidenNewSong()
    {
        CancelInvoke("HidenNewSong");
        unlockNewSong.SetActive(false);
    }

    public void ShowNewAlubm()
    {
        unlockNewAlbum.SetActive(true);
        Invoke("HidenNewAlubm", 10);
    }

    public void HidenNewAlubm()
    {
        CancelInvoke("HidenNewAlubm");
        unlockNewAlbum.SetActive(false);
    }

    #endregion

    #region Sounds

    public void PlayScoreButtonsEffect()
    {
        GameSoundManager.instance.ButtonEffect();
    }

    public void PlayCointSound()
    {
        GameSoundManager.instance.CointSound();
    }

    #endregion

    #region Setting

    /// <summary>
    /// The saved value is the slider position and volume is that value divided by 10, so slider 5
    /// gives 0.5. On first run the slider goes to the middle of its range and that position is
    /// saved.
    /// </summary>
    public void GetSoundGamePlay()
    {
        if (PlayerPrefs.HasKey("SoundGamePlay"))
        {
            setingSoundVolum = PlayerPrefs.GetFloat("SoundGamePlay");
            soundGamePlaySlider.value = setingSoundVolum;
            gameAudio.volume = soundGamePlaySlider.value / 10;
        }
        else
        {
            soundGamePlaySlider.value = soundGamePlaySlider.maxValue / 2;
            PlayerPrefs.SetFloat("SoundGamePlay",soundGamePlaySlider.value);
            setingSoundVolum = soundGamePlaySlider.value / 10;
            gameAudio.volume = setingSoundVolum;
        }
    }

    /// <summary>
    /// Saves the slider position and applies it as a tenth to the song volume; the analytics value
    /// is cut to a whole number.
    /// </summary>
    public void SetSoundGamePlay()
    {
        PlayerPrefs.SetFloat("SoundGamePlay", soundGamePlaySlider.value);

        setingSoundVolum = soundGamePlaySlider.value / 10;
        gameAudio.volume = setingSoundVolum;
        GoogleAnalyticsV4.instance.LogEvent("Setting" ,"SetSound" ,"SetSoundGamePlay", (long)setingSoundVolum);
    }

    /// <summary>
    /// Puts sound and note delay back at mid-slider, then works out noteStart again and turns
    /// effects back on.
    /// </summary>
    public void SetDefaultSetting()
    {

        GoogleAnalyticsV4.instance.LogEvent("Setting" ,"SetDefault" ,"False", 1);

        soundGamePlaySlider.value = soundGamePlaySlider.maxValue / 2;
        PlayerPrefs.SetFloat("SoundGamePlay", soundGamePlaySlider.value);

        setingSoundVolum = soundGamePlaySlider.value / 10;
        gameAudio.volume = setingSoundVolum;

        PlayerPrefs.SetFloat("SetNoteStart",delaySlider.maxValue / 2);

        delaySlider.value = (delaySlider.maxValue / 2);

        SetUpNoteStart();

        SetEffectSetting(true);
        effectEnable.SetActive(true);
        effectDisable.SetActive(false);
    }

    /// <summary>
    /// "EffectSetting" 0 turns effects off; any other stored value, or no key at all, turns them
    /// on. The settings toggles and the two menu effect panels follow the flag.
    /// </summary>
    public void CheckEffectSetting()
    {
        if (PlayerPrefs.HasKey("EffectSetting"))
        {
            int _effectSetting = PlayerPrefs.GetInt("EffectSetting");
            if (_effectSetting == 0)
            {
                isEnableEffect = false;
                effectEnable.SetActive(false);
                effectDisable.SetActive(true);
                effectMainMenuPanel1.SetActive(false);
                effectMainMenuPanel2.SetActive(false);
            }
            else
            {
                isEnableEffect = true;
                effectEnable.SetActive(true);
                effectDisable.SetActive(false);
                effectMainMenuPanel1.SetActive(true);
                effectMainMenuPanel2.SetActive(true);
            }
        }
        else
        {
            isEnableEffect = true;
            effectEnable.SetActive(true);
            effectDisable.SetActive(false);
            effectMainMenuPanel1.SetActive(true);
            effectMainMenuPanel2.SetActive(true);
        }
    }

    /// <summary>
    /// Stores 1 or 0 and then calls CheckEffectSetting so that the UI follows the stored value.
    /// </summary>
    public void SetEffectSetting(bool _setTrue)
    {
        if (_setTrue)
        {
            isEnableEffect = _setTrue;
            PlayerPrefs.SetInt("EffectSetting", 1);
            GoogleAnalyticsV4.instance.LogEvent("Setting" ,"SetEffect" ,"True", 1);
        }
        else
        {
            isEnableEffect = _setTrue;
            PlayerPrefs.SetInt("EffectSetting", 0);
            GoogleAnalyticsV4.instance.LogEvent("Setting" ,"SetEffect" ,"False", 1);
        }

        CheckEffectSetting();
    }

    #endregion

    #region TokenChampions

    /// <summary>
    /// Adds _number to the stored champion tokens and returns whether the result is above zero; a
    /// result of zero or less is stored as 0. With no key yet it stores one free token, shows a
    /// notification and returns true, whatever _number is.
    /// </summary>
    public bool TokenChampions(ObscuredInt _number)
    {
        if (ObscuredPrefs.HasKey("TokenChampions"))
        {
            ObscuredInt _aa = ObscuredPrefs.GetInt("TokenChampions");
            if (_aa + _number > 0)
            {
                _aa += _number;
                ObscuredPrefs.SetInt("TokenChampions", _aa);
                return true;
            }
            else
            {
                ObscuredPrefs.SetInt("TokenChampions", 0);
                return false;
            }
        }
        else
        {
            ObscuredPrefs.SetInt("TokenChampions", 1);
            NotificationControl.instance.ShowText("คุณได้รับ The Finalist Gashapon ฟรี 1 ครั้ง");
            return true;
        }
    }

    public void CheckOldPrefs()
    {
        if(ObscuredPrefs.HasKey("TokenChampions")){
            
            
        }
    }

    /// <summary>
    /// While fewer than 30 heroes are owned, it adds up the stored Easy, Normal and Hard best
    /// scores over all songs.
    /// </summary>
    public void CheckHackByCountHeroes()
    {
        if(PlayerData.instance.ownHeroesList.Count < 30){
            int _i=0;
            for(int j = 0;j<SongDataManager.instance.songList.Count;j++){
          
            if(PlayerPrefs.HasKey("Score_Easy_"+SongDataManager.instance.songList[j].IdSong)){
                _i += PlayerPrefs.GetInt("Score_Easy_"+SongDataManager.instance.songList[j].IdSong);
            }
            if(PlayerPrefs.HasKey("Score_Normal_"+SongDataManager.instance.songList[j].IdSong)){
                _i += PlayerPrefs.GetInt("Score_Normal_"+SongDataManager.instance.songList[j].IdSong);
            }
            if(PlayerPrefs.HasKey("Score_Hard_"+SongDataManager.instance.songList[j].IdSong)){
                _i += PlayerPrefs.GetInt("Score_Hard_"+SongDataManager.instance.songList[j].IdSong);
            }
          }
          if(_i < 100000){
            
          }
        }
        else{

        }
    }

    #endregion

    #region Event

    #region Import Save

    /// <summary>
    /// After imported save data, hero data, song unlocks and album unlocks are checked again, and
    /// the gold labels are refreshed by adding zero.
    /// </summary>
    public void ReCheckImportSave(){
        PlayerData.instance.StartHeroesDataWhenSpin();
        SongDataManager.instance.ReCheckSongList();
        AlbumControl.instance.CheckUnlock();
        SetGoldPlayer(0);
    }

    #endregion

    #region UserName

    /// <summary>
    /// Opens an external web page in the platform browser.
    /// </summary>
    public void RegisterUserName(){
        Application.OpenURL("https://www.facebook.com");
    }

    #endregion

    #endregion

}
