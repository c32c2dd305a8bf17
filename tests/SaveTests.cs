using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Tests;

// Local saves (PlayerData in ObscuredPrefs) and cloud saves through LoadFromWeb and the stand-in save server.
public class SaveTests : GameTest, IDisposable
{
    Process server;

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static string Url(int port) => "http://127.0.0.1:" + port + "/";

    // The stand-in server as a child process on a free loopback port, its data file in Dir.
    string StartServer()
    {
        int port = FreePort();
        server = Process.Start(new ProcessStartInfo("dotnet")
        {
            ArgumentList = { Path.Combine(AppContext.BaseDirectory, "SaveServer.dll"), port.ToString(), Path.Combine(Dir, "server.json") },
            RedirectStandardOutput = true
        });
        Assert.StartsWith("listening", server.StandardOutput.ReadLine());
        return Url(port);
    }

    // A restart of the program, pointed at the save server.
    void Launch(string url, bool tutorialKey = true)
    {
        Launch(tutorialKey);
        Obj("LoadFromWeb").GetComponent<LoadFromWeb>().mainUrl = url;
    }

    // Another player on this machine: a PlayerPrefs file of its own.
    void NewPlayer(string prefs, string url)
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Dir, prefs));
        Launch(url);
    }

    void Save(string email, string password) =>
        Run("set emailInputSaveGame " + email, "set passwordInputSaveGame " + password, "call LoadFromWeb LogInSaveGame", "wait 1");

    void Load(string email, string password) =>
        Run("set emailInputLoadGame " + email, "set passwordInputLoadGame " + password, "call LoadFromWeb LogInDownLoadGame", "wait 1");

    static string Popup => Active("showTextPopUp") ? TextOf("showTextPopUpText") : null;
    static string[] Heroes => PlayerData.instance.ownHeroesList.Select(h => h.ID).ToArray();

    new public void Dispose()
    {
        if (server != null) { server.Kill(); server.WaitForExit(); }
        base.Dispose();
    }

    [Fact]
    public void SaveOnOnePlayerAndLoadIntoAFreshOne()
    {
        string url = StartServer();
        Launch(url);
        Run("call GameManagerControl SetSongClass Normal", "call GameManagerControl TestScore", "wait 20",
            "call PlayerData AddHeroesInPlayerData 3X01", "call GameManagerControl SetGoldPlayer 1234", "wait 1");
        int gold = Game.d_Gold, score = PlayerPrefs.GetInt("Score_Normal_D1");
        string grade = PlayerPrefs.GetString("Grade_Normal_D1");
        string[] heroes = Heroes;
        Assert.True(gold > 1234 && score == 500000 && grade != "" && heroes.Length == 7);
        Save("a@b.c", "pw");
        Assert.Equal("บันทึกสำเร็จ", Popup);
        Assert.True(Active("mainMenuSaveAndLoad"));
        Assert.False(Active("waitBG"));
        // Saved again in the same session, the upload holds each record once.
        Run("call LoadFromWeb ExportAllData", "wait 1");
        Assert.Single(Regex.Matches(File.ReadAllText(Path.Combine(Dir, "server.json")), "#PlayerData\\$"));

        NewPlayer("Fresh.json", url);
        Assert.Equal(0, (int)Game.d_Gold);
        Assert.Equal(6, Heroes.Length);
        Assert.False(PlayerPrefs.HasKey("Score_Normal_D1"));
        Load("a@b.c", "pw");
        Assert.Equal("โหลดสำเร็จ", Popup);
        Assert.False(Active("waitBG"));
        Assert.Equal(gold, (int)Game.d_Gold);
        Assert.Equal(gold.ToString("N0"), TextOf("goldText"));
        Assert.Equal(heroes, Heroes);
        Assert.Equal(score, PlayerPrefs.GetInt("Score_Normal_D1"));
        Assert.Equal(grade, PlayerPrefs.GetString("Grade_Normal_D1"));
        // The loaded data is the fresh player's own save from then on.
        Launch(url);
        Assert.Equal(gold, (int)Game.d_Gold);
        Assert.Equal(heroes, Heroes);
    }

    [Fact]
    public void EmptyFieldsWrongPasswordsAndTheFiveSecondRule()
    {
        string url = StartServer();
        Launch(url);
        // Empty email or password: nothing is sent, nothing shown, no wait started.
        Run("set emailInputSaveGame a@b.c", "call LoadFromWeb LogInSaveGame", "wait 1");
        Run("set emailInputSaveGame \"\"", "set passwordInputSaveGame pw", "call LoadFromWeb LogInSaveGame", "wait 1");
        Run("set emailInputLoadGame a@b.c", "call LoadFromWeb LogInDownLoadGame", "wait 1");
        Assert.Null(Popup);
        Assert.False(File.Exists(Path.Combine(Dir, "server.json")));
        Save("a@b.c", "pw");
        Assert.Equal("บันทึกสำเร็จ", Popup);
        // A second try within five seconds waits; the eleventh such try gets a longer wait.
        Save("a@b.c", "pw");
        Assert.Equal("โปรดรอ", Popup);
        for (int i = 0; i < 9; i++) Run("call LoadFromWeb LogInSaveGame");
        Assert.Equal("โปรดรอ", Popup);
        Run("call LoadFromWeb LogInSaveGame");
        Assert.StartsWith("โปรดรออีก", Popup);
        Assert.EndsWith(" นาที", Popup);

        Launch(url);
        Save("a@b.c", "wrong");
        Assert.Equal("เกิดข้อผิดพลาด", TextOf("detailSave"));
        Assert.Null(Popup);
        Launch(url);
        Load("a@b.c", "wrong");
        Assert.Equal("พบข้อผิดพลาด", Popup);
        // A new account on load has no save to bring.
        Launch(url);
        Load("new@b.c", "pw");
        Assert.Equal("ไม่พบข้อมูล", Popup);
        Assert.Equal(6, Heroes.Length);
    }

    [Fact]
    public void WithNoServerTheConnectionErrorIsShown()
    {
        int port = FreePort();
        Launch(Url(port));
        Save("a@b.c", "pw");
        Assert.Contains("127.0.0.1:" + port, Popup);
        Assert.Equal("", TextOf("detailSave"));
        Launch(Url(port));
        // A failed download takes its wait screen away too.
        Run("call LoadFromWeb ImportAllData", "wait 1");
        Assert.Contains("127.0.0.1:" + port, Popup);
        Assert.False(Active("waitBG"));
        Load("a@b.c", "pw");
        Assert.Contains("127.0.0.1:" + port, Popup);
        Assert.Equal(6, Heroes.Length);
    }

    [Fact]
    public void AccountNameShowsDashUntilOneIsSet()
    {
        Launch();
        Assert.Equal("-", TextOf("accountName"));
        Run("call LoadFromWeb SetUpName Nok");
        Assert.Equal("Nok", TextOf("accountName"));
        Launch();
        Assert.Equal("Nok", TextOf("accountName"));
    }

    [Fact]
    public void GoldHeroesTeamAndSongsComeBackAfterARestart()
    {
        Launch();
        Run("call PlayerData AddHeroesInPlayerData 3X01", "call GameManagerControl SetGoldPlayer 5000");
        Launch();
        Assert.Equal(5000, (int)Game.d_Gold);
        Assert.Equal("5,000", TextOf("goldText"));
        Assert.Contains("3X01", Heroes);
        // The new hero onto the stage's first slot; back at the main menu the game saves.
        Run("call GameManagerControl OpenUIManager", "drag characterManager3Icon1 heroInTeamOnManage1", "call GameManagerControl OpenMainMenu");
        Assert.Contains("D2", PlayerData.instance.unlockSongList);
        Launch();
        Assert.Equal("icon3X01", Obj("characterOnStage1").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.True(PlayerData.instance.ownHeroesList.Single(h => h.ID == "3X01") is { isSelect: true, slotIndex: 1 });
        Assert.False(PlayerData.instance.ownHeroesList.Single(h => h.ID == "1X01").isSelect);
        Assert.Equal(new[] { "D1", "D2" }, PlayerData.instance.unlockSongList);
        Assert.Equal(5000, (int)Game.d_Gold);
        // Kept hidden: only ObscuredPrefs can read the save back.
        Assert.True(ObscuredPrefs.HasKey("GameData"));
        Assert.False(PlayerPrefs.HasKey("GameData"));
    }

    [Fact]
    public void LostDataWarningAndDeletAllData()
    {
        // No warning with a save, or with the tutorial done.
        Launch();
        Assert.False(Active("lossData"));
        Run("call GameManagerControl SetGoldPlayer 5000", "set delaySlider 6");
        PlayerPrefs.DeleteKey("Tutorial");
        Launch(tutorialKey: false);
        Assert.False(Active("lossData"));
        Assert.Equal(5000, (int)Game.d_Gold);
        // PlayerPrefs cleared: neither a save nor the tutorial key, so the warning shows.
        Engine.Reset();
        File.Delete(Path.Combine(Dir, "PlayerPrefs.json"));
        Launch(tutorialKey: false);
        Assert.True(Active("lossData"));
        Assert.Equal(0, (int)Game.d_Gold);
        Assert.Equal(6, Heroes.Length);

        // DeletAllData clears PlayerPrefs and hides the warning; the heroes in play are saved anew.
        Run("call GameManagerControl SetGoldPlayer 700", "set delaySlider 6");
        Assert.True(PlayerPrefs.HasKey("SetNoteStart"));
        Run("call PlayerData DeletAllData");
        Assert.False(Active("lossData"));
        Assert.False(PlayerPrefs.HasKey("SetNoteStart"));
        Assert.True(ObscuredPrefs.HasKey("GameData"));
        Launch();
        Assert.Equal(700, (int)Game.d_Gold);
        Assert.Equal(6, Heroes.Length);
        Assert.False(Active("lossData"));
    }
}
