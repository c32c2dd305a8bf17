/*
 * Checks the song list, song detail and album screens: new-song badges and announcements, the
 * second song opening with its hero, per-class best scores and grades, the Hard lock, and albums
 * opening with hero level. Records are PlayerPrefs keys named Score_ or Grade_ plus class and
 * song, and some tests seed them before launch. NewPlayerAtMenu launches twice so that the
 * tutorial run is passed. Play drives a whole song and lets a chosen number of rings pass.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests;

public class SongTests : GameTest
{
    // A new player's first start runs the tutorial; the restart opens the main menu.
    void NewPlayerAtMenu()
    {
        Launch();
        Launch();
    }

    static GameObject Part(string obj, string child) => Obj(obj).transform.Find(child).gameObject;
    /// <summary>
    /// activeInHierarchy, so a badge under a hidden poster also counts as not shown.
    /// </summary>
    static bool Badge(string song) => Part("poster" + song, "showNew").activeInHierarchy;
    /// <summary>
    /// Three texts in Easy, Normal, Hard order for one name prefix.
    /// </summary>
    static string[] Texts(string prefix) => new[] { "Easy", "Normal", "Hard" }.Select(c => TextOf(prefix + c)).ToArray();

    // From the menu, plays a song's class, tapping each ring at great size but letting the first `miss` pass.
    void Play(string song, string cls, int miss)
    {
        Run("call GameManagerControl OpenMainMenu", "click poster" + song, "click classButtons" + cls);
        // Holds every ring that has reached tap size, so each is counted once even if it stays
        // untapped.
        var seen = new HashSet<NoteControl>();
        for (int f = 0; f < 3000 && !Active("resultPanel_back_bt"); f++)
        {
            Run("wait 0");
            foreach (var l in "ABCDEF")
            {
                var n = Obj("gameButton" + l).GetComponent<ButtonControl>().noteList.FirstOrDefault(x => x != null && !x.isClick);
                // seen.Add is true only the first time a ring is seen, and seen.Count > miss skips
                // the first `miss` rings. With miss 4, rings one to four pass and ring five onward
                // are tapped once at size 1.1 or below.
                if (n != null && n.slider_control <= 1.1f && seen.Add(n) && seen.Count > miss) Run("click gameButton" + l);
            }
        }
        Assert.True(Active("resultPanel_back_bt"));
    }

    [Fact]
    public void SongListShowsOpenSongsWithNewBadgeUntilFirstPlayed()
    {
        NewPlayerAtMenu();
        Assert.True(Active("posterD1") && Badge("D1"));
        Assert.False(Active("posterD2"));
        Assert.Equal("ได้รับเพลง Morning Star", TextOf("unlockNewSongText"));
        // A short Easy attempt ended by GiveUp counts as playing D1, which clears its badge.
        Run("click posterD1", "click classButtonsEasy", "wait 2", "call GameManagerControl GiveUp", "wait 3", "call GameManagerControl OpenMainMenu");
        Assert.False(Badge("D1"));
        Launch();
        Assert.True(Active("posterD1"));
        Assert.False(Badge("D1"));
        // The announcement does not appear again after a restart.
        Assert.False(Active("unlockNewSong"));
    }

    [Fact]
    public void SpinBringingTheTiedHeroOpensTheSecondSong()
    {
        NewPlayerAtMenu();
        Run("call GameManagerControl SetGoldPlayer 200000", "call GameManagerControl OpenGashapon");
        // Spins until 3X01 is owned, at most 15 times; until then D2 stays hidden and locked.
        for (int i = 0; !PlayerData.instance.ownHeroesList.Any(h => h.ID == "3X01"); i++)
        {
            Assert.True(i < 15);
            Assert.False(Obj("posterD2").activeSelf);
            Assert.DoesNotContain("D2", PlayerData.instance.unlockSongList);
            Run("call GameManagerControl SpinChampion", "wait 3");
        }
        Assert.True(Active("unlockNewSong"));
        Assert.Equal("ได้รับเพลง Night Flame", TextOf("unlockNewSongText"));
        Run("call GameManagerControl CloseGashapon", "call GameManagerControl OpenMainMenu");
        Assert.True(Active("posterD2") && Badge("D2"));
        Launch();
        Assert.True(Active("posterD2"));
        Assert.False(Active("unlockNewSong"));
    }

    [Fact]
    public void PosterOpensItsSongDetailWithStoredScoresAndGrades()
    {
        // Set before launch, so the detail panel reads them as stored records.
        PlayerPrefs.SetInt("Score_Easy_D1", 12345);
        PlayerPrefs.SetString("Grade_Easy_D1", "B");
        PlayerPrefs.SetInt("Score_Hard_D1", 777);
        NewPlayerAtMenu();
        Run("click posterD1");
        Assert.True(Active("songDetail"));
        Assert.False(Active("mainMenuPanel"));
        Assert.Equal(new[] { "Morning Star", "Rabbit", "The Dawn Band", "Light" }, new[] { "songNameText", "songSingerText", "songOriginalText", "songElementText" }.Select(TextOf));
        Assert.Equal("posterD1", Obj("songPosterImage").GetComponent<Image>().sprite.name);
        // Stored scores show grouped, and a class without a score shows "-".
        Assert.Equal(new[] { "12,345", "-", "777" }, Texts("scoreTexts"));
        // Hard has a score but no grade key, so its grade is still "-".
        Assert.Equal(new[] { "B", "-", "-" }, Texts("gradeTexts"));
        // a Hard score alone opens Hard
        Assert.False(Active("hardLock"));
        // the second song's detail shows its own empty records, Hard locked
        Run("call PlayerData AddHeroesInPlayerData 3X01", "call GameManagerControl OpenMainMenu", "click posterD2");
        Assert.Equal("Night Flame", TextOf("songNameText"));
        Assert.Equal(new[] { "-", "-", "-" }, Texts("scoreTexts"));
        Assert.Equal(new[] { "-", "-", "-" }, Texts("gradeTexts"));
        Assert.True(Active("hardLock"));
        // With Hard locked, the click keeps the detail open and does not start the game.
        Run("click classButtonsHard");
        Assert.True(Active("songDetail"));
        Assert.False(Active("mainGamePanel"));
    }

    [Fact]
    public void PlayedBestScoreAndGradeAreKeptAndANormalAOpensHard()
    {
        NewPlayerAtMenu();
        Play("D1", "Normal", 4); // 32 of 36 notes: B
        string b = TextOf("resultScore");
        // The stored score, formatted with grouping, equals the result text.
        Assert.Equal(b, PlayerPrefs.GetInt("Score_Normal_D1").ToString("N0"));
        Assert.Equal("B", PlayerPrefs.GetString("Grade_Normal_D1"));
        Assert.False(Active("newClassPopUp"));
        Run("call GameManagerControl OpenMainMenu", "click posterD1");
        Assert.Equal(new[] { "-", b, "-" }, Texts("scoreTexts"));
        Assert.Equal(new[] { "-", "B", "-" }, Texts("gradeTexts"));
        // A B on Normal leaves Hard locked.
        Assert.True(Active("hardLock"));
        Run("click classButtonsHard");
        Assert.False(Active("mainGamePanel"));

        Play("D1", "Normal", 3); // 33 of 36: A
        string a = TextOf("resultScore");
        Assert.NotEqual(b, a);
        // The A run raises the grade and shows the new-class popup.
        Assert.True(Active("newClassPopUp"));
        Run("call GameManagerControl OpenMainMenu", "click posterD1");
        Assert.Equal(a, TextOf("scoreTextsNormal"));
        Assert.Equal("A", TextOf("gradeTextsNormal"));
        Assert.False(Active("hardLock"));

        // a lower score (a give-up: 0, F) leaves the best ones
        Run("click classButtonsNormal", "wait 2", "call GameManagerControl GiveUp", "wait 5", "call GameManagerControl OpenMainMenu", "click posterD1");
        Assert.Equal(a, TextOf("scoreTextsNormal"));
        Assert.Equal("A", TextOf("gradeTextsNormal"));
        Run("click classButtonsHard");
        Assert.True(Active("mainGamePanel"));
        // Starting Hard sets the game's song name to the song plus the class.
        Assert.Equal("Morning Star Hard", TextOf("nameSongText"));
    }

    [Fact]
    public void AlbumsUnlockWithTheirHeroesAndOpenTheirBigImage()
    {
        NewPlayerAtMenu();
        Run("call GameManagerControl OpenAlbumPanel");
        // The first album is open from the start.
        Assert.True(Part("albumA1", "imageAlbum").activeSelf);
        Assert.False(Part("albumA1", "lockAlbum").activeSelf);
        Assert.Equal("albumA1", Part("albumA1", "imageAlbum").GetComponent<Image>().sprite.name);
        // Checks album A2's lock icon, image and announcement, then whether clicking it opens the
        // big image.
        void Locked(bool locked)
        {
            Assert.Equal(locked, Part("albumA2", "lockAlbum").activeSelf);
            Assert.Equal(!locked, Part("albumA2", "imageAlbum").activeSelf);
            Assert.Equal(!locked, Active("unlockNewAlbum"));
            Run("click albumA2");
            Assert.Equal(!locked, Active("bigImagePanel"));
        }
        Locked(true);
        Run("click albumA1");
        Assert.True(Active("bigImagePanel"));
        Assert.Equal("albumA1", Obj("bigImagePanel").GetComponent<Image>().sprite.name);
        Run("call bigImagePanel SetActive false");
        // 3X02 at level 1 is not enough; level 2 opens A2, announced
        Run("call PlayerData AddHeroesInPlayerData 3X02", "call GameManagerControl OpenAlbumPanel");
        Locked(true);
        Run("call PlayerData AddHeroesInPlayerData 3X02", "call GameManagerControl OpenAlbumPanel");
        Locked(false);
        // The big image shows the album that was clicked.
        Assert.Equal("albumA2", Obj("bigImagePanel").GetComponent<Image>().sprite.name);
    }
}
