/*
 * Saves and restores the player's progress through a web endpoint. A login button reads the email
 * and password, passes a rate check, and starts a coroutine that posts an MD5 of the password. On
 * a "0" reply, the save path packs scores, grades, obscured counters and serialized player JSON
 * into "#key$value" records and posts them. The load path instead fetches the stored records,
 * wipes PlayerPrefs and writes them back through LoadData. The accepted email, hashed password and
 * a per-install key code stay in fields for every later request, so a login must succeed first.
 */
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class LoadFromWeb : MonoBehaviour
{
    public InputField emailInputSaveGame;
    public InputField passwordInputSaveGame;
    public InputField emailInputLoadGame;
    public InputField passwordInputLoadGame;

    public Text detailLogin;
    public Text detailSave;
    public Text detailLoad;
    public Text accountName;

    public GameObject mainMenuPanel;
    public GameObject mainMenuSaveAndLoad;
    public GameObject logInSave;
    public GameObject logInLoad;
    public GameObject mainMenuSave;
    public GameObject mainMenuLoad;
    public GameObject waitBG;

    /// <summary>
    /// In-memory copy of the install key code kept in the "DigitalSignager" pref; it is sent with
    /// every save and load request.
    /// </summary>
    private string mykeycode;
    /// <summary>
    /// Counts rejected attempts in CheckTimeUpload and is reset only once it passes 10.
    /// </summary>
    private int countCheckTimeFalse = 0;
    /// <summary>
    /// Every login, save and load post goes to this one endpoint and is told apart by the "type"
    /// form field.
    /// </summary>
    public string mainUrl = "http://127.0.0.1/";
    /// <summary>
    /// Holds the last packed save string; Export overwrites it with the URL-encoded form, and
    /// ImportData posts whatever it currently holds.
    /// </summary>
    private string data = string.Empty;
    private string dataForAdmin = string.Empty;
    /// <summary>
    /// Both are set only after a "0" login reply, and the password kept is the MD5 hex, not the
    /// typed text.
    /// </summary>
    private string loginEmail = string.Empty;
    private string loginPassword = string.Empty;
    private string urlRegister = string.Empty;

    /// <summary>
    /// Earliest moment a new login request may start; the first attempt passes as long as the clock
    /// is later than this fixed initial value.
    /// </summary>
    private DateTime TimeOutDate = new DateTime(2017, 8, 21);
    private DateTime CurrentDate = new DateTime();

    /// <summary>
    /// 60 characters, so RandomKeyCode draws indexes 0 to 59.
    /// </summary>
    private static readonly string charactersKeyCode = "0123456789abcdefghijklmnopqrstuvwxABCDEFGHIJKLMNOPQRSTUVWXYZ";

    /// <summary>
    /// Starts each session logged out by clearing the fields and the stored email, then makes sure
    /// a key code exists before the name label is filled.
    /// </summary>
    void Start()
    {
        loginEmail = string.Empty;
        loginPassword = string.Empty;
        CurrentDate = DateTime.Now;
        PlayerPrefs.SetString("loginEmail", string.Empty);
        CloseWaitBG();
        CheckKeyCode();
        InitUpName();
    }

    /// <summary>
    /// Shows the saved account name, or "-" when none is stored, which includes right after
    /// PlayerPrefs.DeleteAll.
    /// </summary>
    public void InitUpName()
    {
        if (PlayerPrefs.HasKey("AccountName"))
        {
            accountName.text = PlayerPrefs.GetString("AccountName");
        }
        else
        {
            accountName.text = "-";
        }
    }

    /// <summary>
    /// Persists the name and refreshes the label at once.
    /// </summary>
    public void SetUpName(string _name)
    {
        PlayerPrefs.SetString("AccountName", _name);
        InitUpName();
    }

    /// <summary>
    /// Keeps the "DigitalSignager" pref and mykeycode holding the same key. When the pref is
    /// missing, a key already in memory is written back rather than a new one, which lets
    /// ImportData wipe PlayerPrefs without changing the install's key.
    /// </summary>
    public void CheckKeyCode()
    {
        if (!PlayerPrefs.HasKey("DigitalSignager"))
        {
            string keyCode = null;
            // ตรวจว่าตัวแปรชั่วคราวเคยมีคีย์เวิร์ดหรือยัง ถ้าว่างให้ใช้คีย์เวิร์ดใหม่
            if (string.IsNullOrEmpty(mykeycode))
            {
                // 32 lowercase hex digits from the hash plus 10 random characters give a
                // 42-character key.
                keyCode = HashMd5("LorneLix") + RandomKeyCode();
                mykeycode = keyCode;
            }
            // ตรวจว่าตัวแปรชั่วคราวเคยมีคีย์เวิร์ดหรือยัง จะใช้คีย์เวิร์ดเแบบเก่า
            else
            {
                keyCode = mykeycode;
            }

            // สร้างคีย์เวิร์ดใหม่
            PlayerPrefs.SetString("DigitalSignager", keyCode);
        }
        else
        {
            mykeycode = PlayerPrefs.GetString("DigitalSignager");
        }
    }

    /// <summary>
    /// Login button for saving. The &amp;&amp; short-circuits, so empty fields neither count as a
    /// rejected attempt nor show a wait message.
    /// </summary>
    public void LogInSaveGame()
    {
        loginEmail = emailInputSaveGame.text;
        loginPassword = passwordInputSaveGame.text;

        if (!string.IsNullOrEmpty(loginEmail) && !string.IsNullOrEmpty(loginPassword) && CheckTimeUpload())
        {
            // Pushes the next allowed attempt 5 seconds ahead; CheckTimeUpload compares against
            // this value.
            TimeOutDate = DateTime.Now.AddSeconds(5);
            StartCoroutine(LogInSaveGame(loginEmail, loginPassword));
        }
    }


    /// <summary>
    /// Same gate as the save login, but a successful login leads to ImportAllData instead of an
    /// export.
    /// </summary>
    public void LogInDownLoadGame()
    {
        loginEmail = emailInputLoadGame.text;
        loginPassword = passwordInputLoadGame.text;
        if (!string.IsNullOrEmpty(loginEmail) && !string.IsNullOrEmpty(loginPassword) && CheckTimeUpload())
        {
            TimeOutDate = DateTime.Now.AddSeconds(5);
            StartCoroutine(LogInLoadGame(loginEmail, loginPassword));
        }
    }

    /// <summary>
    /// Posts a "login" request carrying the password's MD5 hex. The reply is a plain code: "0"
    /// means accepted, "-2" and "-1" map to fixed messages, an empty reply to a generic error, and
    /// any other text is shown as-is in detailSave.
    /// </summary>
    IEnumerator LogInSaveGame(string _email, string _password)
    {

        string passWord = HashMd5(_password);
        // Cleared until the server accepts, so a failed login leaves no credentials for Export to
        // send.
        loginEmail = null;
        loginPassword = null;
        WWWForm form = new WWWForm();
        form.AddField("type", "login");
        form.AddField("email", _email);
        form.AddField("password", passWord);
        using (WWW www = new WWW(mainUrl, form))
        {
            yield return www;
            print(form.data.Length);
            while (!www.isDone)
            {

                yield return null;
            }

            if (www.error == null)
            {
                print("if" + www.text);
                if (www.text == "0")
                {
                    print("Done" + www.text);
                    loginEmail = _email;
                    // The hash, not the typed password, is kept, and Export sends it as the
                    // password field.
                    loginPassword = passWord;
                    PlayerPrefs.SetString("loginEmail", loginEmail);

                    // Export reads loginEmail, loginPassword and mykeycode from fields, so it must
                    // start only after they are set.
                    ExportAllData();
                }
                else if (www.text == "-2")
                {
                    detailSave.text = "เกิดข้อผิดพลาด";

                }
                else if (www.text == "-1")
                {
                    detailSave.text = "ไม่สามารถเชื่อต่อเซิฟเวอร์ได้";

                }
                else if (string.IsNullOrEmpty(www.text))
                {
                    detailSave.text = "พบข้อผิดพลาด";

                }
                else
                {
                    detailSave.text = www.text;
                }
            }
            else
            {
                // Transport errors go to the notification popup rather than to detailSave.
                NotificationControl.instance.ShowText(www.error);

            }
            yield return null;
        }
    }





    /// <summary>
    /// Mirrors the save login. Here "-2" and "-1" go to the notification popup, while empty or
    /// other replies land in detailLoad.
    /// </summary>
    IEnumerator LogInLoadGame(string _email, string _password)
    {
        string passWord = HashMd5(_password);
        loginEmail = null;
        loginPassword = null;
        WWWForm form = new WWWForm();
        form.AddField("type", "login");
        form.AddField("email", _email);
        form.AddField("password", passWord);
        using (WWW www = new WWW(mainUrl, form))
        {
            yield return www;
            while (!www.isDone)
            {
                yield return null;
            }

            if (www.error == null)
            {
                print("wwwwww.error" + www.error);
                if (www.text == "0")
                {
                    print("Done" + www.text);
                    loginEmail = _email;
                    loginPassword = passWord;
                    PlayerPrefs.SetString("loginEmail", loginEmail);
                    // Starts the download with the email and hash just stored.
                    ImportAllData();
                }
                else if (www.text == "-2")
                {
                    NotificationControl.instance.ShowText("พบข้อผิดพลาด");

                }
                else if (www.text == "-1")
                {
                    NotificationControl.instance.ShowText("ไม่สามารถเชื่อมต่อเซิร์ฟเวอร์ได้");

                }
                else if (string.IsNullOrEmpty(www.text))
                {
                    detailLoad.text = "พบข้อผิดพลาด";

                }
                else
                {
                    detailLoad.text = www.text;
                }
            }
            else
            {
                NotificationControl.instance.ShowText(www.error);

            }
            yield return null;
        }
    }

    public void ImportAllData()
    {
        StartCoroutine(ImportData());
    }

    public void ExportAllData()
    {
        // Rebuilt from scratch on every export, so records from an earlier export are not
        // repeated.
        data = string.Empty;

        // Each song adds up to six records, one per existing Score_ or Grade_ key and difficulty.
        // For a song with IdSong 7 and an easy score of 1200 the record is "#Score_Easy_7$1200";
        // missing keys add nothing.
        for (int a = 0; a < SongDataManager.instance.songList.Count; a++)
        {
            if (PlayerPrefs.HasKey("Score_Easy_" + SongDataManager.instance.songList[a].IdSong))
            {
                data += "#" + "Score_Easy_" + SongDataManager.instance.songList[a].IdSong + "$" + PlayerPrefs.GetInt("Score_Easy_" + SongDataManager.instance.songList[a].IdSong).ToString();
            }

            if (PlayerPrefs.HasKey("Score_Normal_" + SongDataManager.instance.songList[a].IdSong))
            {
                data += "#" + "Score_Normal_" + SongDataManager.instance.songList[a].IdSong + "$" + PlayerPrefs.GetInt("Score_Normal_" + SongDataManager.instance.songList[a].IdSong).ToString();
            }

            if (PlayerPrefs.HasKey("Score_Hard_" + SongDataManager.instance.songList[a].IdSong))
            {
                data += "#" + "Score_Hard_" + SongDataManager.instance.songList[a].IdSong + "$" + PlayerPrefs.GetInt("Score_Hard_" + SongDataManager.instance.songList[a].IdSong).ToString();
            }

            if (PlayerPrefs.HasKey("Grade_Easy_" + SongDataManager.instance.songList[a].IdSong))
            {
                data += "#" + "Grade_Easy_" + SongDataManager.instance.songList[a].IdSong + "$" + PlayerPrefs.GetString("Grade_Easy_" + SongDataManager.instance.songList[a].IdSong);
            }

            if (PlayerPrefs.HasKey("Grade_Normal_" + SongDataManager.instance.songList[a].IdSong))
            {
                data += "#" + "Grade_Normal_" + SongDataManager.instance.songList[a].IdSong + "$" + PlayerPrefs.GetString("Grade_Normal_" + SongDataManager.instance.songList[a].IdSong);
            }

            if (PlayerPrefs.HasKey("Grade_Hard_" + SongDataManager.instance.songList[a].IdSong))
            {
                data += "#" + "Grade_Hard_" + SongDataManager.instance.songList[a].IdSong + "$" + PlayerPrefs.GetString("Grade_Hard_" + SongDataManager.instance.songList[a].IdSong);
            }
        }

        // The pref's presence only decides inclusion. The value written is the live
        // HeroesTinySlotData object as JSON, with quotes and '#' escaped by EncodePlayerData.
        if (PlayerPrefs.HasKey("TeamHeroesTiny"))
        {
            data += "#" + "TeamHeroesTiny" + "$" + EncodePlayerData(JsonUtility.ToJson(HeroesTinySlotData.instance));
        }

        // These counters live in ObscuredPrefs and are read through it as plain ints; LoadData
        // writes them back the same way.
        if (ObscuredPrefs.HasKey("PlayGoldScore"))
        {
            data += "#" + "PlayGoldScore" + "$" + ObscuredPrefs.GetInt("PlayGoldScore").ToString();
        }

        if (ObscuredPrefs.HasKey("PlaySpin"))
        {
            data += "#" + "PlaySpin" + "$" + ObscuredPrefs.GetInt("PlaySpin").ToString();
        }

        if (ObscuredPrefs.HasKey("IAPProduct"))
        {
            data += "#" + "IAPProduct" + "$" + ObscuredPrefs.GetInt("IAPProduct").ToString();
        }
        if (ObscuredPrefs.HasKey("TokenChampions"))
        {
            data += "#" + "TokenChampions" + "$" + ObscuredPrefs.GetInt("TokenChampions").ToString();
            print("ObscuredPrefs");
        }

        // PlayerData is always appended as the last record, whether or not any other records
        // exist.
        string jsonString = JsonUtility.ToJson(PlayerData.instance);
        print("jsonString" + jsonString);
        data += "#" + "PlayerData" + "$" + EncodePlayerData(jsonString);

        StartCoroutine(Export(data));
    }

    public void importPlayerFromServer()
    {
    }

    /// <summary>
    /// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters, two for each byte of the
    /// 16-byte digest.
    /// </summary>
    private string HashMd5(string pass)
    {
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(pass);
        bytes = md5.ComputeHash(bytes);
        System.Text.StringBuilder hex = new System.Text.StringBuilder();
        foreach (byte b in bytes)
        {
            hex.Append(b.ToString("x2").ToLower());
        }

        return hex.ToString();
    }

    /// <summary>
    /// Feeds a fixed sample response straight to LoadData without a network request.
    /// </summary>
    private void TestSendData()
    {
        string TestLoadData = "{\"data\":[{\"email\" :\"tester@studio.example\",\"analytics\" :\"tester@studio.example\",\"gamedata\" :\"@Score_Normal_02_009$10000@Grade_Normal_02_009$F@Score_Easy_02_016$10000@Score_Normal_02_016$10000@Score_Hard_02_016$10000@Grade_Easy_02_016$F@Grade_Normal_02_016$F@Grade_Hard_02_016$F@Score_Normal_02_037$10000@Grade_Normal_02_037$F@Score_Normal_02_069$0@Grade_Normal_02_069$F@Score_Normal_02_070$10000@Grade_Normal_02_070$F@GameData${\"playerGold\"!!!!!{\"currentCryptoKey\"!!!!!444444,\"hiddenValue\"!!!!!317730,\"inited\"!!!!!true,\"fakeValue\"!!!!!0,\"fakeValueActive\"!!!!!false},\"ownHeroesList\"!!!!![{\"ID\"!!!!!\"1A07\",\"Level\"!!!!!1.0,\"isSelect\"!!!!!true,\"slotIndex\"!!!!!1},{\"ID\"!!!!!\"1D02\",\"Level\"!!!!!1.0,\"isSelect\"!!!!!true,\"slotIndex\"!!!!!2},{\"ID\"!!!!!\"1C08\",\"Level\"!!!!!1.0,\"isSelect\"!!!!!true,\"slotIndex\"!!!!!3},{\"ID\"!!!!!\"1C05\",\"Level\"!!!!!1.0,\"isSelect\"!!!!!true,\"slotIndex\"!!!!!4},{\"ID\"!!!!!\"1D01\",\"Level\"!!!!!1.0,\"isSelect\"!!!!!true,\"slotIndex\"!!!!!5},{\"ID\"!!!!!\"1B03\",\"Level\"!!!!!1.0,\"isSelect\"!!!!!true,\"slotIndex\"!!!!!6},{\"ID\"!!!!!\"1A02\",\"Level\"!!!!!1.0,\"isSelect\"!!!!!false,\"slotIndex\"!!!!!0},{\"ID\"!!!!!\"2A08\",\"Level\"!!!!!1.0,\"isSelect\"!!!!!false,\"slotIndex\"!!!!!0},{\"ID\"!!!!!\"1D07\",\"Level\"!!!!!1.0,\"isSelect\"!!!!!false,\"slotIndex\"!!!!!0},{\"ID\"!!!!!\"1D06\",\"Level\"!!!!!1.0,\"isSelect\"!!!!!false,\"slotIndex\"!!!!!0}],\"unlockSongList\"!!!!![]}\"}]}";

        StartCoroutine(LoadData(TestLoadData));
    }

    /// <summary>
    /// Unpacks a save string and writes each record back. Both decodings run first, then the string
    /// is split on '#' into records and each record on '$' into key and value. Score_ keys with
    /// integer values, Grade_ keys, PlayerData, TeamHeroesTiny, the four ObscuredPrefs counters and
    /// playername each have their own target. Any other key is stored as an int if it parses,
    /// otherwise as a string.
    /// </summary>
    private IEnumerator LoadData(string gameData)
    {
        string result = gameData;
        Debug.Log("result :" + result);
        result = DecodeFromURL(result);
        Debug.Log("DecodeFromURL :" + result);
        // Both decodings run on the whole string before the split, so an '@' acts as a record
        // separator just like '#'.
        result = DecodePlayerData(result);
        OpenWaitBG();
        // A result of "-1", a single space or nothing skips every write, but the overlay is still
        // closed and ReCheckImportSave still runs.
        if (!string.IsNullOrEmpty(result) && result != "-1" && result != " ")
        {
            string[] fullData = result.Split('#');
            for (int a = 0; a < fullData.Length; a++)
            {
                // A leading '#' yields an empty first element, which is skipped here.
                if (!string.IsNullOrEmpty(fullData[a]))
                {
                    // For example, "Score_Easy_7$1200" splits into key "Score_Easy_7" and value
                    // "1200". A value containing '$' gives more than two parts, and the whole
                    // record is skipped.
                    string[] keyValue = fullData[a].Split('$');

                    if (keyValue.Length == 2 && !string.IsNullOrEmpty(keyValue[0]))
                    {
                        // ถ้าค่าว่าง
                        if (string.IsNullOrEmpty(keyValue[1]))
                        {
                            PlayerPrefs.DeleteKey(keyValue[0]);
                        }
                        else
                        {
                            int value;
                            // A Score_ key with a non-numeric value falls through the chain and is
                            // finally stored as a string by the last branch.
                            if (keyValue[0].Contains("Score_") && int.TryParse(keyValue[1], out value))
                            {
                                PlayerPrefs.SetInt(keyValue[0], value);
                            }
                            else if (keyValue[0].Contains("Grade_"))
                            {
                                PlayerPrefs.SetString(keyValue[0], keyValue[1]);
                            }
                            else if (keyValue[0] == "PlayerData")
                            {
                                string playerDataJson = DecodePlayerData(keyValue[1]);
                                print("pref [1]" + playerDataJson);
                                // FromJsonOverwrite fills the existing singleton in place. The
                                // gold value is then copied to GameManagerControl so the running
                                // game sees the loaded amount.
                                JsonUtility.FromJsonOverwrite(playerDataJson, PlayerData.instance);
                                GameManagerControl.instance.d_Gold = PlayerData.instance.playerGold;
                            }
                            else if (keyValue[0] == "TeamHeroesTiny")
                            {
                                JsonUtility.FromJsonOverwrite(keyValue[1], HeroesTinySlotData.instance);
                            }
                            else if (keyValue[0] == "TokenChampions")
                            {
                                // int.Parse throws on a non-integer value here, unlike the
                                // TryParse used for Score_ keys.
                                ObscuredPrefs.SetInt(keyValue[0], int.Parse(keyValue[1]));
                            }
                            else if (keyValue[0] == "PlayGoldScore")
                            {
                                ObscuredPrefs.SetInt(keyValue[0], int.Parse(keyValue[1]));
                            }
                            else if (keyValue[0] == "PlaySpin")
                            {
                                ObscuredPrefs.SetInt(keyValue[0], int.Parse(keyValue[1]));
                            }
                            else if (keyValue[0] == "IAPProduct")
                            {
                                ObscuredPrefs.SetInt(keyValue[0], int.Parse(keyValue[1]));
                            }
                            else if (keyValue[0] == "playername")
                            {
                                // Goes through SetUpName so the label updates along with the pref.
                                SetUpName(keyValue[1]);
                            }
                            else if (int.TryParse(keyValue[1], out value))
                            {
                                PlayerPrefs.SetInt(keyValue[0], value);
                            }
                            else
                            {
                                PlayerPrefs.SetString(keyValue[0], keyValue[1]);
                            }

                            // Runs after every applied record, so a save of n records saves and
                            // notifies n times; deleted keys skip both.
                            PlayerData.instance.SaveDataGame();

                            NotificationControl.instance.ShowText("โหลดสำเร็จ");
                        }
                    }
                }
            }
        }
        //객체 강제 업데이트
        CloseWaitBG();
        GameManagerControl.instance.ReCheckImportSave();
        yield return null;
    }
    /// <summary>
    /// Static coroutine that posts a "time_now" request and waits for it. An error is logged and
    /// ends it early; a successful reply is not read.
    /// </summary>
    public static IEnumerator LoadSaveFromWeb()
    {
        string url = "https://lquiz.example/LQuizRanking/LQuizRanking.php";
        WWWForm form = new WWWForm();
        form.AddField("type", "time_now");
        using (WWW www = new WWW(url, form))
        {
            while (!www.isDone)
            {
                yield return null;
            }

            if (www.error != null)
            {
                Debug.Log(www.error);
                yield break;
            }
        }
    }

    /// <summary>
    /// Sends the packed save, with ':' swapped out first; the result replaces the data field. A "0"
    /// reply is success. Any other reply is parsed as MiniJSON with a "data" list, and each
    /// dictionary entry in it sets a non-empty playername and returns to the main menu. Replies
    /// that do not parse are shown in the popup.
    /// </summary>
    private IEnumerator Export(string gameData)
    {
        OpenWaitBG();
        data = EncodeToURL(gameData);

        WWWForm form = new WWWForm();

        form.AddField("type", "set_gamedata");
        form.AddField("email", loginEmail);
        form.AddField("password", loginPassword);
        form.AddField("keycode", mykeycode);
        form.AddField("gamedata", data);
        form.AddField("analytics", string.Empty);

        using (WWW www = new WWW(mainUrl, form))
        {
            yield return www;
            while (!www.isDone)
            {

                yield return null;
            }

            if (www.error == null)
            {
                if (www.text == "0")
                {
                    OpenMainMenu();
                    NotificationControl.instance.ShowText("บันทึกสำเร็จ");
                }
                else
                {
                    Debug.Log("www.text" + www.text);
                    string loadGameData = DecodeFromURL(www.text);

                    Dictionary<string, object> json = Json.Deserialize(loadGameData) as Dictionary<string, object>;
                    if (json != null)
                    {
                        List<object> alldata = json["data"] as List<object>;
                        if (alldata != null)
                        {
                            for (int a = 0; a < alldata.Count; a++)
                            {
                                Dictionary<string, object> entry = alldata[a] as Dictionary<string, object>;
                                if (entry != null)
                                {
                                    print(entry["playername"].ToString());
                                    if (!string.IsNullOrEmpty(entry["playername"].ToString()))
                                    {
                                        SetUpName(entry["playername"].ToString());
                                    }
                                    OpenMainMenu();
                                    NotificationControl.instance.ShowText("บันทึกสำเร็จ");
                                }
                            }
                        }
                        else
                        {
                            NotificationControl.instance.ShowText(www.text);
                        }
                    }
                    else
                    {
                        NotificationControl.instance.ShowText(www.text);
                    }

                }
            }
            else
            {
                NotificationControl.instance.ShowText(www.error);
            }
            yield return null;
            // The overlay is closed one frame later, after every outcome of the request.
            CloseWaitBG();
        }
        yield return null;
    }

    /// <summary>
    /// Downloads the stored save using the logged-in credentials. The replies "0", "-1" and "-2"
    /// are errors. Other text is URL-decoded and parsed as a MiniJSON object whose "data" list
    /// holds entries with time, email, gamedata, analytics and playername. A time of 0 with a
    /// matching email and non-empty gamedata restores the save, while a positive time shows the
    /// analytics text.
    /// </summary>
    public IEnumerator ImportData()
    {

        WWWForm form = new WWWForm();
        form.AddField("type", "get_gamedata");
        form.AddField("email", loginEmail);
        form.AddField("email", loginEmail);
        form.AddField("password", loginPassword);
        form.AddField("keycode", mykeycode);
        form.AddField("gamedata", data);
        form.AddField("analytics", string.Empty);
        OpenWaitBG();
        using (WWW www = new WWW(mainUrl, form))
        {
            while (!www.isDone)
            {
                yield return null;
            }

            if (www.error != null)
            {
                NotificationControl.instance.ShowText(www.error);
                CloseWaitBG();
                yield break;
            }
            else
            {
                if (www.text == "0" || www.text == "-1" || www.text == "-2")
                {
                    NotificationControl.instance.ShowText("พบข้อผิดพลาด โปรดลองอีกครั้ง");
                }
                else
                {
                    Debug.Log("www.text" + www.text);
                    // The menu reopens before parsing, so it shows even when the reply has no
                    // usable entry.
                    OpenMainMenu();

                    string loadGameData = DecodeFromURL(www.text);

                    Dictionary<string, object> json = Json.Deserialize(loadGameData) as Dictionary<string, object>;
                    if (json != null)
                    {
                        List<object> alldata = json["data"] as List<object>;
                        if (alldata != null)
                        {
                            print(alldata);
                            for (int a = 0; a < alldata.Count; a++)
                            {
                                Dictionary<string, object> entry = alldata[a] as Dictionary<string, object>;
                                print(entry);
                                // Entries with an empty time are skipped; the int.Parse below
                                // throws if time is not an integer.
                                if (entry != null && !string.IsNullOrEmpty(entry["time"].ToString()))
                                {
                                    print("alldatatime.ToString:" + entry["time"].ToString());
                                    print("Email:" + entry["email"].ToString());
                                    print("loginEmail:" + loginEmail);
                                    print("loadGameData:" + loadGameData);

                                    if (int.Parse(entry["time"].ToString()) == 0)
                                    {
                                        // ตรวจเจอ email กับ gamedata         
                                        if (entry["email"].ToString() == loginEmail &&
                                            !string.IsNullOrEmpty(entry["gamedata"].ToString()))
                                        {
                                            // Loading the key into mykeycode before DeleteAll,
                                            // then calling CheckKeyCode again, writes the same key
                                            // into the wiped prefs, so the install keeps its key
                                            // code across a restore.
                                            CheckKeyCode();
                                            // Every local pref is removed, the account name
                                            // included, so only what the download contains
                                            // remains.
                                            PlayerPrefs.DeleteAll();
                                            CheckKeyCode();
                                            print(entry["gamedata"].ToString());
                                            print(entry["email"].ToString());
                                            print(entry["analytics"].ToString());
                                            print(entry["time"].ToString());
                                            // LoadData has no yield before its end, so all records
                                            // are written before StartCoroutine returns and before
                                            // the name below is set.
                                            StartCoroutine(LoadData(entry["gamedata"].ToString()));
                                            // Set after the load, so this name wins over any
                                            // playername record inside gamedata.
                                            if (!string.IsNullOrEmpty(entry["playername"].ToString()))
                                            {
                                                SetUpName(entry["playername"].ToString());
                                            }
                                        }
                                        else
                                        {
                                            NotificationControl.instance.ShowText("ไม่พบข้อมูล");
                                        }
                                    }
                                    else if (int.Parse(entry["time"].ToString()) > 0)
                                    {
                                        NotificationControl.instance.ShowText(entry["analytics"].ToString());
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        NotificationControl.instance.ShowText("พบข้อผิดพลาด ไม่สามารถดาวน์โหลดข้อมูลได้");
                    }
                }
            }

            CloseWaitBG();
        }
    }

    /// <summary>
    /// Returns to the save/load menu after success. The password inputs are cleared, but the email
    /// inputs keep their text for the next login.
    /// </summary>
    public void OpenMainMenu()
    {
        mainMenuPanel.SetActive(true);
        mainMenuSaveAndLoad.SetActive(true);
        logInSave.SetActive(false);
        logInLoad.SetActive(false);
        detailSave.text = string.Empty;
        detailLoad.text = string.Empty;
        passwordInputSaveGame.text = string.Empty;
        passwordInputLoadGame.text = string.Empty;
    }

    public void OpenMainMenuSaveData()
    {
        if (PlayerPrefs.HasKey("loginEmail"))
        {
        }
        detailLogin.text = string.Empty;
    }

    public void OpenLogInSaveGameData()
    {
        logInSave.SetActive(true);
    }

    public void OpenLogInLoadGameData()
    {
        logInLoad.SetActive(true);
    }

    public void OpenLoadGameData()
    {
    }

    public void OpenSaveGameData()
    {
    }

    /// <summary>
    /// Rate gate for the login buttons. A call on or after TimeOutDate passes without touching the
    /// counter. Each early call counts, and the 11th one pushes the wait to 5 seconds times the
    /// count before resetting it. For example, 11 early calls set TimeOutDate 55 seconds ahead, and
    /// the ceiling of 0.92 minutes shows 1.
    /// </summary>
    public bool CheckTimeUpload()
    {
        CurrentDate = DateTime.Now;

        if (CurrentDate >= TimeOutDate)
        {
            return true;
        }
        else
        {
            countCheckTimeFalse++;
            if (countCheckTimeFalse > 10)
            {
                TimeOutDate = DateTime.Now.AddSeconds(5 * countCheckTimeFalse);
                countCheckTimeFalse = 0;
                NotificationControl.instance.ShowText("โปรดรออีก" + Math.Ceiling((TimeOutDate - CurrentDate).TotalMinutes).ToString() + " นาที");
            }
            else
            {
                NotificationControl.instance.ShowText("โปรดรอ");
            }

            return false;
        }
    }

    public void OpenWaitBG()
    {
        waitBG.SetActive(true);
    }

    public void CloseWaitBG()
    {
        waitBG.SetActive(false);
    }

    #region // เกี่ยวกับการเช็ค Parameter

    /// <summary>
    /// Encodes a string to ensure it will not mess up the URL.
    /// </summary>
    /// <param name="toEncode">The string to be encoded</param>
    /// <returns>The encoded string</returns>
    public static string EncodeToURL(string toEncode)
    {
        // For example, "a:b" becomes "a!!!!!b". DecodeFromURL reverses this, and it would also
        // turn any literal "!!!!!" already in the data into ':'.
        return toEncode.Replace(":", "!!!!!");
    }

    public static string DecodeFromURL(string encodedData)
    {
        return encodedData.Replace("!!!!!", ":");
    }

    public static string EncodePlayerData(string toEncode)
    {
        // Quotes become a run of ten 'A' characters and '#' becomes '@', so the embedded JSON
        // holds no '#' record separators.
        return toEncode.Replace("\"", "AAAAAAAAAA").Replace("#", "@");
    }

    public static string DecodePlayerData(string encodedData)
    {
        // Reverses EncodePlayerData; an '@' that was present before encoding also turns into '#'
        // here.
        return encodedData.Replace("AAAAAAAAAA", "\"").Replace("@", "#");
    }

    #endregion

    /// <summary>
    /// Builds ten characters, each drawn independently. Random.Range with int bounds excludes the
    /// upper bound, so indexes stay within 0 to 59.
    /// </summary>
    public string RandomKeyCode()
    {
        string result = string.Empty;
        for (int i = 0; i < 10; i++)
        {
            int value = UnityEngine.Random.Range(0, charactersKeyCode.Length);
            result += charactersKeyCode[value];
        }

        return result;
    }
}
