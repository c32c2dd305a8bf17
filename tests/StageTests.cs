/*
 * Checks stage behaviour apart from scoring: LightControl's timed theme tint, EffectColtrol's
 * fever, showdown and pop-up pools, fever effects that follow the combo, notice pop-ups, small
 * animation components, and the MultiKeyDictionary and SetPropertyUtility helpers. Most tests
 * Launch and then issue host commands. SmallBehavioursInATestBuild builds the host itself, so it
 * can set the build version before the game scene starts. On reads an object's own activeSelf
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UiParticles;
using UnityEngine;
using Xunit;

namespace Tests;

public class StageTests : GameTest
{
    static bool On(string name) => Obj(name).activeSelf;
    static Color Tint(string name) => Obj(name).GetComponent<SpriteRenderer>().color;

    [Fact]
    public void ColorSpriteRecoloursTheStageUntilFiveSecondsAfterTheLastCall()
    {
        Launch();
        // Flame's tint is opaque RGB 255, 110, 60; the untinted colour is white.
        Color flame = new Color32(255, 110, 60, 255), normal = Color.white;
        Run("call LightControl ColorSprite Flame");
        Assert.True(Tint("BG1") == flame && Tint("Stage2") == flame);
        // Light sprites take the theme's RGB but keep alpha 180.
        Assert.True(Tint("LightC3") == (Color)new Color32(255, 110, 60, 180));
        // The second call at 3 s restarts the five seconds: at 7 s the stage is still Flame, and
        // by 8.5 s it is back to white.
        Run("wait 3", "call LightControl ColorSprite Flame", "wait 4");
        Assert.True(Tint("BG1") == flame);
        Run("wait 1.5");
        Assert.True(Tint("BG1") == normal && Tint("LightA1") == (Color)new Color32(255, 255, 255, 180));
        // the theme name must match exactly; another name leaves the colours
        Run("call LightControl ColorSprite Snow");
        var snow = Tint("BG1");
        Run("call LightControl ColorSprite flame");
        // Snow gives some non-white tint, and the lower-case "flame" leaves that tint as it was.
        Assert.True(snow != normal && Tint("BG1") == snow);
    }

    [Fact]
    public void StageEffectsOpenAndClose()
    {
        Launch();
        Run("call EffectColtrol OpenFeverStage1");
        Assert.True(On("ferver_Stage1"));
        Run("call EffectColtrol OpenFeverStage2");
        // Opening stage 2 closes stage 1.
        Assert.True(On("ferver_Stage2") && !On("ferver_Stage1"));
        Run("call EffectColtrol RemoveFeverStage2");
        Assert.False(On("ferver_Stage2"));
        // a showdown closes five seconds after its last trigger
        Run("call EffectColtrol ClickShowDown Flame", "wait 3", "call EffectColtrol ClickShowDown Flame", "wait 2.5");
        // At 2.5 s after the second trigger the Flame showdown is still on, and only Flame's
        // objects are shown.
        Assert.True(On("showDownAuraFlame") && On("showDownStageFlame"));
        Assert.False(On("showDownAuraSnow"));
        Run("wait 2.5");
        // 5 s after the last trigger both Flame objects are off.
        Assert.False(On("showDownAuraFlame") || On("showDownStageFlame"));
        // each pool takes its next pop-up; expired ones are hidden on the next call
        Run("call EffectColtrol OpenSingGoodBad 0 A", "call EffectColtrol OpenSingGoodBad 0 B", "call EffectColtrol OpenSingGoodBad 1 C", "call EffectColtrol OpenSingGoodBad 2 F");
        // The first number picks the pool: 0 for Good, 1 for Great, 2 for Ferver. The two pool-0
        // calls used Good2 and Good3.
        Assert.True(On("mainEffectSongGood2") && On("mainEffectSongGood3") && On("mainEffectSongGreat2") && On("mainEffectFerver2"));
        Assert.False(On("mainEffectSongGood1") || On("mainEffectSongGood4"));
        // After 11 s, the next pool-0 call takes Good4 and hides its expired Good2 and Good3;
        // Great2's pool was not called, so it stays on.
        Run("wait 11", "call EffectColtrol OpenSingGoodBad 0 D");
        Assert.True(On("mainEffectSongGood4"));
        Assert.False(On("mainEffectSongGood2") || On("mainEffectSongGood3"));
        Assert.True(On("mainEffectSongGreat2"));
        // ShowDownTextControl shows one element panel and the name panel
        foreach (var (type, panel) in new[] { ("Light", "lightPanel"), ("Darkness", "darkPanel"), ("Flame", "flamePanel"), ("Snow", "snowPanel"), ("Other", "") })
        {
            Run("call ShowDownTextControl OpenShowdown " + type);
            Assert.True(On("namePanel"));
            // Each type shows exactly its own panel, and "Other" shows none.
            foreach (var p in new[] { "lightPanel", "darkPanel", "flamePanel", "snowPanel" }) Assert.Equal(p == panel, On(p));
        }
    }

    [Fact]
    public void FansFollowTheFever()
    {
        // a returning player starts at the main menu, where the posters get their songs
        Launch();
        Launch();
        // The first pass runs with effects on; the end of that pass turns them off for the second.
        for (int pass = 0; pass < 2; pass++)
        {
            Run("click posterD1", "call SongDetail PlaySongClass Easy", "wait 1");
            // D1 Easy has 24 notes: the fever starts past a combo of 6
            for (int i = 0; i < 6; i++) Run("call GameManagerControl AddComboGreat");
            Assert.False(Game.isFever || On("effectFever1"));
            // The seventh great starts the fever, seen after a short step.
            Run("call GameManagerControl AddComboGreat", "wait 0.1");
            Assert.True(Game.isFever);
            // with effects off the fever shows nothing
            Assert.Equal(pass == 0, On("effectFever1") && On("effectFever3") && On("ferver_Stage1"));
            // Ending the combo ends the fever and hides its effects.
            Run("call GameManagerControl RemoveCombo", "wait 0.1");
            Assert.False(Game.isFever || On("effectFever1") || On("ferver_Stage1"));
            Run("call GameManagerControl GiveUp", "call GameManagerControl SetEffectSetting false");
        }
    }

    [Fact]
    public void NoticesShowTheirPopUps()
    {
        Launch();
        Run("call NotificationControl ShowText \"Hello there\"");
        Assert.True(Active("showTextPopUp"));
        Assert.Equal("Hello there", TextOf("showTextPopUpText"));
        Run("call NotificationGamePlay GamePlayLevelUp 3 12500");
        // Each game-play notice shows only its own panel.
        Assert.True(Active("LevelUp") && !On("Mission") && !On("Notification"));
        Assert.Equal("3", TextOf("LevelUpLevelText"));
        // Reward amounts show with thousands grouping.
        Assert.Equal("12,500", TextOf("LevelUpRewardText"));
        Run("call NotificationGamePlay GamePlayMission 1500");
        Assert.True(Active("Mission") && !On("LevelUp") && !On("Notification"));
        Assert.Equal("1,500", TextOf("MissionRewardText"));
        Run("call NotificationGamePlay GamePlayNotification \"New song\"");
        Assert.True(Active("Notification") && !On("LevelUp") && !On("Mission"));
        Assert.Equal("New song", TextOf("NotificationText"));
    }

    [Fact]
    public void SmallBehavioursInATestBuild()
    {
        // The host is built here so the build version can be set before the game scene loads.
        Host = new Play.Host();
        Host.Start();
        // a Test build, set before scene 1 loads, keeps the Reporter
        GoogleAnalyticsV4.instance.bundleVersion = "Test";
        while (GameManagerControl.instance == null) Run("wait 0.02");
        var anim = Obj("AnimationDelay").GetComponent<Animator>();
        var delay = Obj("AnimationDelay").GetComponent<AnimationDelay>().startDelay;
        var good = Obj("EffectGood");
        float y = good.transform.position.y;
        // The AnimationDelay trigger has not fired yet.
        Assert.Equal(0, anim.triggerCount);
        Run("wait 1");
        // In the first second EffectGood rises about 100 units while fading to about 0.2 alpha; it
        // reaches 0 by 1.3 s and is destroyed by 3.3 s.
        Assert.InRange(good.transform.position.y - y, 95f, 105f);
        Assert.InRange(good.GetComponent<CanvasGroup>().alpha, 0.15f, 0.25f);
        Run("wait 0.3");
        Assert.Equal(0f, good.GetComponent<CanvasGroup>().alpha);
        Run("wait 2");
        Assert.Null(Engine.FindAny("EffectGood"));
        // Invariant formatting keeps a decimal point in the command whatever the culture.
        Run(FormattableString.Invariant($"wait {delay}"));
        // After startDelay the animator gets one "move" trigger.
        Assert.Equal(1, anim.triggerCount);
        Assert.Equal("move", anim.lastTrigger);
        // Disabling and enabling the object restarts the delay: no new trigger 0.1 s early, one by
        // 0.1 s late.
        Run("call AnimationDelay SetActive false", "call AnimationDelay SetActive true", FormattableString.Invariant($"wait {delay - 0.1f}"));
        Assert.Equal(1, anim.triggerCount);
        Run("wait 0.2");
        Assert.Equal(2, anim.triggerCount);
        // The version text is built from the bundle version.
        Assert.Equal("V Test", TextOf("SetVersionFromGoogle"));
        Assert.Contains("Reporter: Start one", Output);
        Run("call LightControl ColorSprite Flame");
        Assert.Contains("Reporter: _colorNameFlame", Output);
    }

    [Fact]
    public void SmallBehaviours()
    {
        Launch();
        Assert.Null(Engine.FindAny("Reporter"));
        // "Start one" is logged exactly once per launch.
        Assert.Equal(1, Output.Split('\n').Count(l => l.Trim() == "Start one"));
        Assert.Equal("V 1.0", TextOf("SetVersionFromGoogle"));
        Assert.True(Active("object1") && Active("object2"));
        // past the 2017 time-out the logos show and the beta check lets the game run
        Run("call object1 SetActive false", "call SetItemForUser CheckTimeForLogo", "call SetItemForUser CheckTestBeta");
        Assert.True(Active("object1") && Active("SetItemForUser"));
        var rot = Obj("Rotate").transform;
        float a = rot.eulerAngles.y;
        Run("wait 1");
        // Rotate turns about 102 degrees a second around y; the modulo handles wrap past 360.
        Assert.InRange((rot.eulerAngles.y - a + 360) % 360, 100f, 104f);
        var hero = Obj("RandomScaleHeroes");
        var rs = hero.GetComponent<RandomScaleHeroes>();
        var seen = new HashSet<float>();
        for (int i = 0; i < 20; i++)
        {
            Run("wait 0.2");
            var s = hero.transform.localScale;
            Assert.InRange(s.y, 1f, 1.2f);
            // Both axes move together: x minus 1.1, times minY, equals y minus 1.1, times minX, to
            // four decimals, with y between 1 and 1.2.
            Assert.Equal((s.x - 1.1f) * rs.minY, (s.y - 1.1f) * rs.minX, 4);
            seen.Add(s.y);
        }
        // More than 10 distinct heights in 20 samples shows that the scale keeps changing.
        Assert.True(seen.Count > 10);
        Run("set SwitchPanels true");
        // True shows Menu and hides Panel; false does the reverse.
        Assert.True(Active("Menu") && !Active("Panel"));
        Run("set SwitchPanels false");
        Assert.True(!Active("Menu") && Active("Panel"));
        Run("call lightStar SetColor 3");
        // SetColor 3 turns on the first three of the five stars and turns off the rest.
        Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(1, 5).Select(i => Obj("lightStar").transform.GetChild(i - 1).gameObject.activeSelf));
        // CountStar: the profile shows the hero's element counts; the last child (the title) is no star
        var id = Obj("characterOnStage1").GetComponent<IconCharacterControl>().idIcon;
        var h = HeroesDataManager.instance.heroesList.First(x => x.ID == id);
        Run("call GameManagerControl OpenProfileHero characterOnStage1");
        foreach (var (e, v) in new[] { ("profileFlame", (int)h.Flame), ("profileLight", (int)h.Light), ("profileSnow", (int)h.Snow), ("profileDarkNess", (int)h.Darkness) })
        {
            var t = Obj(e).transform;
            // The active stars among the first five children equal the hero's count for that
            // element.
            Assert.Equal(v, Enumerable.Range(0, 5).Count(i => t.GetChild(i).gameObject.activeSelf));
            Assert.True(t.GetChild(5).gameObject.activeSelf);
        }
    }

    [Fact]
    public void MultiKeyDictionaryAndSetPropertyUtility()
    {
        var d = new MultiKeyDictionary<string, int, string>();
        d["a"][1] = "x";
        // An entry exists only for the exact pair of keys that was set.
        Assert.True(d.ContainsKey("a", 1));
        Assert.False(d.ContainsKey("a", 2) || d.ContainsKey("b", 1));
        Assert.False(d.ContainsKey("b"));
        // Indexing a missing first key gives an empty inner map and adds it, so "c" exists
        // afterwards while "b", never indexed, does not.
        Assert.Empty(d["c"]);
        Assert.True(d.ContainsKey("c"));
        Assert.Equal("x", d["a"][1]);

        var c = Color.red;
        // Each Set helper returns true only when it changes the value; setting an equal value
        // returns false.
        Assert.False(SetPropertyUtility.SetColor(ref c, Color.red));
        var near = new Color(1, 0, 0, 0.999999f);
        // An alpha change of 0.000001 still counts as a change and is stored.
        Assert.True(SetPropertyUtility.SetColor(ref c, near));
        Assert.Equal(0.999999f, c.a);
        int n = 3;
        Assert.False(SetPropertyUtility.SetStruct(ref n, 3));
        Assert.True(SetPropertyUtility.SetStruct(ref n, 4));
        Assert.Equal(4, n);
        string s = null;
        Assert.False(SetPropertyUtility.SetClass(ref s, null));
        Assert.True(SetPropertyUtility.SetClass(ref s, "ab"));
        // SetClass compares by value: a new string with the same characters counts as no change.
        Assert.False(SetPropertyUtility.SetClass(ref s, new string("ab".ToCharArray())));
        // Setting null over a value is a change, while null over null is not.
        Assert.True(SetPropertyUtility.SetClass(ref s, null));
        Assert.Null(s);
    }
}
