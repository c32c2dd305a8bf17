/*
 * Drives song D1 through the test host to check the play rules: grading by ring size, scoring by
 * lane, combo and fever, note spawning and pausing, giving up, and the result screen's count-up,
 * grade, stored best and gold. Tap, Miss and PlayThrough advance the game clock with "wait" and
 * "click" commands and read each lane's front ring from its ButtonControl. Tap and Miss keep the
 * test's own combo and running score in fields, so later asserts can check the total. StartSong
 * needs a launched game, since it opens the main menu and clicks a poster and then a class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests;

public class PlayTests : GameTest
{
    /// <summary>
    /// Lane letters in button-name order; a lane's position here is its index into LaneBase.
    /// </summary>
    const string Lanes = "ABCDEF";
    // Light of each lane's hero + 5, for the seeded beginner team (1X01, 1X03, 1X02, 2X02, 1X04, 2X01) on D1 (Light).
    static readonly int[] LaneBase = { 9, 7, 6, 6, 5, 5 };
    /// <summary>
    /// combo follows the game's chain as the test sees it: plus one for each scoring tap, unchanged
    /// by a bad tap, zero after Miss. expected adds up every score Tap adds, for the final check
    /// against the score text.
    /// </summary>
    int combo, expected;

    void StartSong(string cls = "Normal") => Run("call GameManagerControl OpenMainMenu", "click posterD1", "click classButtons" + cls);
    /// <summary>
    /// The lane's oldest note that is neither null nor clicked, or null when no ring waits in that
    /// lane.
    /// </summary>
    static NoteControl Front(char lane) => Obj("gameButton" + lane).GetComponent<ButtonControl>().noteList.FirstOrDefault(n => n != null && !n.isClick);
    /// <summary>
    /// NumberStyles.Number accepts the thousands separators of the shown score, such as "1,800".
    /// </summary>
    static int Score => int.Parse(TextOf("gameScoreText"), NumberStyles.Number);
    static int Gold => Game.d_Gold;

    // Steps until some lane's front ring is in [lo, hi], taps it, and checks the score it adds.
    void Tap(float lo, float hi, int points)
    {
        // At most 200 steps of 0.02 s, about 4 s of game time, before the helper throws.
        for (int i = 0; i < 200; i++)
        {
            foreach (var l in Lanes)
                if (Front(l) is NoteControl n && n.slider_control >= lo && n.slider_control <= hi)
                {
                    int before = Score;
                    // Fever is judged from the combo before this tap. In the fever test the chain
                    // reaches 10 after nine greats, so the next great scores double.
                    bool fever = combo > 9;
                    Run("click gameButton" + l);
                    // Worked values: a great in lane A gives 9 * 100 = 900, or 1800 in fever; a
                    // good in lane C gives 6 * 50 = 300; a bad (points 0) adds nothing.
                    int add = points > 0 ? LaneBase[Lanes.IndexOf(l)] * points * (fever ? 2 : 1) : 0;
                    expected += add;
                    combo = points > 0 ? combo + 1 : combo;
                    Assert.Equal(before + add, Score);
                    return;
                }
            Run("wait 0.02");
        }
        throw new Exception("no ring came into range");
    }

    // Waits until a ring passes untapped.
    void Miss()
    {
        // Keeps the bad count so the wait can stop as soon as one more bad is counted, and the
        // assert can require exactly one.
        int bad = Game.d_gameBad;
        for (int i = 0; i < 200 && Game.d_gameBad == bad; i++) Run("wait 0.02");
        Assert.Equal(bad + 1, (int)Game.d_gameBad);
        combo = 0;
    }

    // Plays D1 to its result, tapping the first `hits` notes at great size; returns the great and score texts seen while counting.
    (List<string>, HashSet<string>) PlayThrough(int hits)
    {
        StartSong();
        var seen = new List<string>();
        var scores = new HashSet<string>();
        // The 3000-step cap bounds the loop if the back button never appears.
        for (int i = 0; i < 3000 && !Active("resultPanel_back_bt"); i++)
        {
            // The first lane in ABCDEF order whose front ring is in the great band while hits
            // remain. With no match, FirstOrDefault gives the default char, which is treated as
            // "just step".
            var l = Lanes.FirstOrDefault(c => hits > 0 && Front(c) is NoteControl n && n.slider_control <= 1.2f && n.slider_control >= 0.8f);
            if (l != default) { hits--; Run("click gameButton" + l); }
            else Run("wait 0");
            // Adds the great text only when it differs from the last entry, so frames repeating
            // one value during the count-up give a single entry.
            if (Active("resultPanel") && seen.LastOrDefault() != TextOf("resultGeart")) seen.Add(TextOf("resultGeart"));
            if (Active("resultPanel")) scores.Add(TextOf("resultScore"));
        }
        Assert.True(Active("resultPanel_back_bt"));
        return (seen, scores);
    }

    /// <summary>
    /// Name of the grade image's sprite, or null when it has no sprite.
    /// </summary>
    static string Sprite => Obj("resultGrade").GetComponent<Image>().sprite?.name;
    /// <summary>
    /// The first of the five badge objects that is active, or null when none is.
    /// </summary>
    static string Badge => new[] { "Perfect", "S", "A", "B", "C" }.FirstOrDefault(b => Active("resultGrade" + b));

    [Fact]
    public void TapsGradeByRingSizeScoreByLaneAndChainFever()
    {
        Launch();
        StartSong();
        Tap(0.8f, 1.2f, 100);  // A great
        Tap(1.2f, 1.4f, 50);   // C good
        Tap(1.4f, 9f, 0);      // E bad: the combo holds
        // Great then good makes 2, and the bad tap left it there.
        Assert.Equal("2", TextOf("gameComboText"));
        Miss();                // B passes: a bad that ends the combo
        Assert.Equal("0", TextOf("gameComboText"));
        Tap(0.6f, 0.8f, 50);   // D good, low side
        // One great (A); goods C and D; bads E (tapped too large) and B (passed).
        Assert.Equal((1, 2, 2), ((int)Game.d_gameGreat, (int)Game.d_gameGood, (int)Game.d_gameBad));
        // 36 notes: fever over a combo of 9, doubling each lane's score
        for (int i = 0; i < 9; i++) { Assert.False(Game.isFever); Tap(0.8f, 1.2f, 100); }
        // The fever state is read only after one more step.
        Run("wait 0.02");
        Assert.True(Game.isFever);
        Assert.True(Active("ferver_Stage1") && Active("effectFever1"));
        Tap(0.8f, 1.2f, 100);
        // Both sides use thousands grouping, so the test's running sum must equal the shown score
        // to the point.
        Assert.Equal(expected.ToString("n0"), TextOf("gameScoreText"));
        Assert.Equal("11", TextOf("gameComboText"));
        Miss();
        Run("wait 0.02");
        Assert.False(Game.isFever);
        Assert.False(Active("ferver_Stage1") || Active("effectFever1"));
        // Greats are 1 + 9 + 1 = 11; the second Miss brings the bads to 3.
        Assert.Equal((11, 2, 3), ((int)Game.d_gameGreat, (int)Game.d_gameGood, (int)Game.d_gameBad));
    }

    [Fact]
    public void SingEffectCopiesGoAfterFiveSeconds()
    {
        Launch();
        // Counts root objects named like the instantiated Light effect.
        int Copies() => Engine.Roots.Count(g => g.name == "singEffectLight(Clone)");
        Run("call EffectColtrol ClickGO Light");
        Assert.Equal(1, Copies());
        Run("call EffectColtrol ClickGO Light");
        Assert.Equal(2, Copies());
        // Each ClickGO copy is also tracked in effectSongTemp, which is emptied when the copies
        // go.
        Assert.Equal(2, EffectColtrol.instance.effectSongTemp.Count);
        // Both copies are still there at 4.9 s and both are gone by 5.1 s, so each lasts about
        // five seconds.
        Run("wait 4.9");
        Assert.Equal(2, Copies());
        Run("wait 0.2");
        Assert.Equal(0, Copies());
        Assert.Empty(EffectColtrol.instance.effectSongTemp);
    }

    [Fact]
    public void NotesSpawnAheadOnTheClipAndWaitThroughPause()
    {
        Launch();
        StartSong();
        // lane A's note at 2.0 s spawns noteStart (0.7 s) before, by the clip's time
        while (Front('A') == null) Run("wait 0.02");
        // The 0.04 s range allows for the 0.02 s step of the wait loop.
        Assert.InRange(Game.gameAudio.time, 1.3f, 1.34f);
        Assert.Equal("A", Front('A').noteForm);
        // A new ring spawns at its lane button's anchored position.
        Assert.Equal(Obj("gameButtonA").GetComponent<RectTransform>().anchoredPosition, Front('A').GetComponent<RectTransform>().anchoredPosition);
        Assert.Null(Front('C'));
        Run("call GameManagerControl SetGamePause");
        var ring = Front('A');
        // Size and clip time are kept so the test can check that both stay frozen during the
        // pause.
        float size = ring.slider_control, clip = Game.gameAudio.time;
        Run("wait 3");
        Assert.False(ring.gameObject.activeSelf);
        Assert.Equal((size, clip), (ring.slider_control, Game.gameAudio.time));
        Assert.Null(Front('C'));
        // After unpausing, countForStart shows for about a second while the clip stays held; by
        // 1.0 s it is gone and the ring is shrinking again.
        Run("call GameManagerControl SetGameUnPause", "wait 0.9");
        Assert.True(Active("countForStart"));
        Assert.Equal(clip, Game.gameAudio.time);
        Run("wait 0.1");
        Assert.False(Active("countForStart"));
        Assert.True(ring.gameObject.activeSelf && ring.slider_control < size);
        // the Back key pauses in play; pressed again while paused, the hidden notes still come back
        var shown = GameObject.FindGameObjectsWithTag("Note");
        Assert.NotEmpty(shown);
        Run("key Escape");
        Assert.True(Active("pausePanel") && Game.mainGameStop);
        clip = Game.gameAudio.time;
        // A second Escape while paused does not restart the clip.
        Run("wait 2", "key Escape");
        Assert.Equal(clip, Game.gameAudio.time);
        Run("call GameManagerControl SetGameUnPause", "wait 1");
        Assert.All(shown, n => Assert.True(n.activeSelf));
        while (Front('C') == null) Run("wait 0.02");
        // Lane C's first ring appears near 1.95 to 1.99 s of clip time, which shows that the clip,
        // not the wall clock, kept the timing through both pauses.
        Assert.InRange(Game.gameAudio.time, 1.95f, 1.99f);
    }

    [Fact]
    public void GiveUpGradesFWithoutGoldAndTestScoreCredits250()
    {
        Launch();
        StartSong();
        // One great first, so the give-up result shows a great count of 1 but still a score of 0.
        Tap(0.8f, 1.2f, 100);
        int gold = Gold;
        Run("call GameManagerControl GiveUp", "wait 2");
        Assert.False(Game.gameAudio.isPlaying);
        Assert.Equal(("1", "0", "0", "gradeF"), (TextOf("resultGeart"), TextOf("resultScore"), TextOf("resultCoin"), Sprite));
        // A give-up adds no gold, and it stores grade F for the class.
        Assert.Equal((gold, "F"), (Gold, PlayerPrefs.GetString("Grade_Normal_D1")));
        Run("call GameManagerControl TestScore", "wait 5");
        // TestScore fills the result with fixed counts and a 500,000 score; the coin value follows
        // 500,000 / 2000 = 250.
        Assert.Equal(("10", "1", "89", "500,000", "250", "gradeF"), (TextOf("resultGeart"), TextOf("resultGood"), TextOf("resultBad"), TextOf("resultScore"), TextOf("resultCoin"), Sprite));
        Assert.Equal(gold + 250, Gold);
        // The menu's gold text is updated as well as the stored value.
        Assert.Equal(gold + 250, int.Parse(TextOf("goldText"), NumberStyles.Number));
    }

    [Fact]
    public void SongEndCountsUpGradesKeepsBestCreditsGoldAndOpensNextClass()
    {
        Launch();
        // hits of 36 -> band; each run credits score / 2000 gold, the best score and its grade are kept
        var runs = new (int hits, string sprite, string badge, string stored, bool next)[]
        {
            (30, "gradeB", "B", "B", false), (10, "gradeD", null, "B", false), (25, "gradeC", "C", "B", false),
            (33, "gradeA", "A", "A", true), (35, "gradeS", "S", "S", true), (36, null, "Perfect", "P", true),
        };
        // Highest score so far across the runs; the stored Score_Normal_D1 must equal it after
        // each run.
        int best = 0;
        foreach (var r in runs)
        {
            int gold = Gold;
            // Called before each run, so the newClassPopUp check at the end reflects the run just
            // played.
            Run("call GameManagerControl HidenNextClass");
            var (seen, scores) = PlayThrough(r.hits);
            int score = int.Parse(TextOf("resultScore"), NumberStyles.Number);
            best = Math.Max(best, score);
            // PlayThrough taps only greats, so the goods are 0 and every untapped note of the 36
            // is a bad.
            Assert.Equal((r.hits.ToString(), "0", (36 - r.hits).ToString()), (TextOf("resultGeart"), TextOf("resultGood"), TextOf("resultBad")));
            Assert.Equal(TextOf("gameScoreText"), TextOf("resultScore"));
            // Integer division: a score of 25,999 would give 12 coins.
            Assert.Equal((score / 2000).ToString("n0"), TextOf("resultCoin"));
            Assert.Equal(gold + score / 2000, Gold);
            if (r.sprite != null) Assert.Equal(r.sprite, Sprite);
            Assert.Equal(r.badge, Badge);
            // The Perfect run has no sprite, and its grade image is inactive.
            Assert.Equal(r.sprite != null, Active("resultGrade"));
            Assert.Equal((best, r.stored), (PlayerPrefs.GetInt("Score_Normal_D1"), PlayerPrefs.GetString("Grade_Normal_D1")));
            Assert.Equal(r.next, Active("newClassPopUp"));
            // Only the full 36-hit run checks the count-up.
            if (r.hits < 36) continue;
            // The great count rises in steps of 10 and stops at the true total.
            Assert.Equal(new[] { "10", "20", "30", "36" }, seen);
            // Superset requires the collected score texts to include 0, 10,000, 20,000 and the
            // final score.
            Assert.Superset(new HashSet<string> { "0", "10,000", "20,000", TextOf("resultScore") }, scores);
        }
    }
}
