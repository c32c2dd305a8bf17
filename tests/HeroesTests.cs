/*
 * Checks the hero features end to end: the beginner gift, gacha spins, team dragging, the profile
 * and hero card, gold rules and ceilings, the nine-million reset, and the test-build helpers. Each
 * test launches the host on a fresh PlayerPrefs file and drives it with text commands such as
 * call, wait, drag and key. It then reads the result from the game's singletons and from UI
 * objects found by name. Spin is the shared check for one paid or free draw, and the small helpers
 * turn IDs into object names or sum up the owned heroes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests;

public class HeroesTests : GameTest
{
    /// <summary>
    /// Joins the on-stage icon IDs in slot order, such as "1X01,1X03,1X02,2X02,1X04,2X01", so one
    /// assert covers the whole team and its order.
    /// </summary>
    static string Team() => string.Join(",", Game.characterOnStageList.Select(i => i.idIcon));
    /// <summary>
    /// The null-conditional gives null for an image with no sprite, so such an assert fails on the
    /// value rather than throwing.
    /// </summary>
    static string Sprite(string name) => Obj(name).GetComponent<Image>().sprite?.name;
    /// <summary>
    /// Gives null for a hero the player does not own.
    /// </summary>
    static OwnHeroes Own(string id) => PlayerData.instance.ownHeroesList.FirstOrDefault(h => h.ID == id);
    static HeroesList Hero(string id) => HeroesDataManager.instance.heroesList.First(h => h.ID == id);
    /// <summary>
    /// Builds the bag icon name from the first and fourth characters of the ID, so "2X01" gives
    /// characterManager2Icon1.
    /// </summary>
    static string BagIcon(string id) => $"characterManager{id[0]}Icon{id[3]}";
    /// <summary>
    /// Uses activeSelf, unlike Active, so this is true for an object switched on under a hidden
    /// parent.
    /// </summary>
    static bool On(string name) => Obj(name).activeSelf;
    /// <summary>
    /// Sums the levels of all owned heroes. Spin expects a new hero at level 1 or an old one raised
    /// by one, so each successful spin adds exactly one here.
    /// </summary>
    static int Levels => PlayerData.instance.ownHeroesList.Sum(h => (int)h.Level);
    static int Gold => Game.d_Gold;
    /// <summary>
    /// Sends the difference as a gift, so any balance reaches the target. For example, 1,000 gold
    /// with SetGold(8999999) credits 8,998,999.
    /// </summary>
    void SetGold(int gold) => Run($"call GameManagerControl SetGoldPlayerAndText gift {gold - Gold}");

    // Spins, checks the charge, the new hero or level-up, and the reveal three seconds later; true for a new hero.
    bool Spin(string kind, int ball, int price)
    {
        int before = Gold;
        // Levels are captured before the spin so that the draw can be classed as new or a level-up
        // afterward. ToDictionary throws if an ID appears twice.
        var owned = PlayerData.instance.ownHeroesList.ToDictionary(h => h.ID, h => h.Level);
        Run("call GameManagerControl Spin" + kind);
        string id = Game.d_spinID, name = Hero(id).Name;
        Assert.Equal(before - price, Gold);
        // The gacha label is compared in N0 form, so 24000 is expected as 24,000 under comma
        // grouping.
        Assert.Equal((before - price).ToString("N0"), TextOf("goldTextInGacha"));
        // The ball number gives the capsule: 1 for Normal, 2 for Elite and 3 for Champion, as the
        // callers pass.
        Assert.True(On("gasha_open") && On("gashaponM" + ball));
        // The silhouette already carries the drawn hero's stage sprite before the reveal.
        Assert.Equal("stage" + id, Sprite("chara_blackM" + ball));
        // Waiting 2.9 seconds and then 0.2 more brackets the three-second reveal: the hero must
        // still be hidden at 2.9 and shown by 3.1.
        Run("wait 2.9");
        Assert.False(On("gashaShowCharacter"));
        Run("wait 0.2");
        Assert.True(On("gashaShowCharacter") && On("unlockNotiPanel") && On("gacharNewHero"));
        Assert.False(On("gashaponM" + ball));
        Assert.Equal(name, TextOf("character_name"));
        Assert.Equal("stage" + id, Sprite("chara_OpenBall"));
        // The hero is new when its ID was missing from the snapshot; otherwise l holds its old
        // level. For example, an old level of 2 expects 3 and the level-up message.
        bool isNew = !owned.TryGetValue(id, out var l);
        Assert.Equal(isNew ? 1 : l + 1, Own(id).Level);
        Assert.Equal(isNew ? "ได้รับ" + name : name + " เป็นเลเวล " + (l + 1), TextOf("gacharNewHero"));
        // The bag icon must be unlocked after either outcome.
        Assert.True(Obj(BagIcon(id)).GetComponent<IconCharacterControl>().isUnlockHeroes);
        return isNew;
    }

    [Fact]
    public void NewPlayersBeginnerSpinPutsSixDistinctHeroesOnTheStage()
    {
        Launch();
        var own = PlayerData.instance.ownHeroesList;
        // Six distinct IDs also rules out the gift drawing the same hero twice.
        Assert.Equal(6, own.Select(h => h.ID).Distinct().Count());
        // The order within each group of three is not fixed, so each group is sorted before the
        // comparison.
        Assert.Equal(new[] { "1X01", "1X02", "1X03" }, own.Take(3).Select(h => h.ID).OrderBy(x => x));
        Assert.Equal(new[] { "1X04", "2X01", "2X02" }, own.Skip(3).Select(h => h.ID).OrderBy(x => x));
        // The hero at list position i-1 must sit in slot i, selected and at level 1. Its icon
        // sprite must be on both stage buttons and its stage sprite on the manager image and the
        // world SpriteRenderer.
        for (int i = 1; i <= 6; i++)
        {
            var h = own[i - 1];
            Assert.True(h.slotIndex == i && h.isSelect && h.Level == 1);
            Assert.Equal(h.ID, Game.characterOnStageList[i - 1].idIcon);
            Assert.Equal("icon" + h.ID, Sprite("characterOnStage" + i));
            Assert.Equal("icon" + h.ID, Sprite("characterButtonOnStage" + i));
            Assert.Equal("stage" + h.ID, Sprite("HeroesSpriteOnUIManage" + i));
            Assert.Equal("stage" + h.ID, Obj("heroesPosition" + i).GetComponent<SpriteRenderer>().sprite.name);
        }
        // the bag shows owned heroes unlocked and selected, the others locked
        Assert.True(Obj("characterManager2Icon2").GetComponent<IconCharacterControl>().isSelected);
        // By BagIcon's naming this is hero 3X01, which the gift never includes.
        Assert.False(Obj("characterManager3Icon1").GetComponent<IconCharacterControl>().isUnlockHeroes);
    }

    [Fact]
    public void SpinsChargeTheirPriceAddOrLevelAHeroAndRevealIt()
    {
        Launch();
        // 25,000 covers the six spins below: 0 + 1,000 + 2,500 + 10,000 + 10,000 + 1,000 = 24,500,
        // which leaves 500.
        Run("call GameManagerControl SetGoldPlayer 25000", "call GameManagerControl OpenGashapon");
        // The first gacha visit shows the free Champion token, so the first Champion spin is
        // charged 0.
        Assert.Equal("Free", TextOf("buttonsChampoinPrice"));
        var news = new[] { Spin("Champion", 3, 0), Spin("Normal", 1, 1000), Spin("Elite", 2, 2500), Spin("Champion", 3, 10000), Spin("Champion", 3, 10000), Spin("Normal", 1, 1000) };
        // Six draws are expected to give at least one new hero and at least one level-up, so both
        // branches of Spin run.
        Assert.Contains(true, news);
        Assert.Contains(false, news);
        Run("call GameManagerControl OpenGashapon");
        // With the token spent, reopening the gacha shows the full Champion price.
        Assert.Equal("10,000", TextOf("buttonsChampoinPrice"));
        // too little gold: the shop opens and nothing is spun
        foreach (var (kind, gold) in new[] { ("Champion", 9999), ("Elite", 2499), ("Normal", 999) })
        {
            SetGold(gold);
            // The shop is hidden first, so the next assert proves that the refused spin opened it.
            Run("call shopShowPanel SetActive false", "call GameManagerControl Spin" + kind);
            Assert.True(Active("shopShowPanel"));
            Assert.Equal(gold, Gold);
            Assert.False(On("gasha_open"));
        }
    }

    [Fact]
    public void DraggingHeroesSetsTheTeamWhichIsKeptAfterARestart()
    {
        Launch();
        // The free Champion draw gives a hero that is not yet on the team, which the next asserts
        // check.
        Run("call GameManagerControl OpenGashapon", "call GameManagerControl SpinChampion", "call GameManagerControl OpenUIManager");
        string got = Game.d_spinID;
        Assert.Equal("1X01,1X03,1X02,2X02,1X04,2X01", Team());
        Assert.DoesNotContain(got, Team());
        // a bag hero onto a stage slot takes the old one off the team
        Run($"drag {BagIcon(got)} heroInTeamOnManage2");
        Assert.Equal($"1X01,{got},1X02,2X02,1X04,2X01", Team());
        Assert.Equal("icon" + got, Sprite("characterButtonOnStage2"));
        Assert.Equal("stage" + got, Sprite("HeroesSpriteOnUIManage2"));
        Assert.False(Own("1X03").isSelect);
        Assert.False(Obj("characterManager1Icon3").GetComponent<IconCharacterControl>().isSelected);
        // The slot data records slot 2 for the new hero, and the team string in PlayerPrefs
        // already contains it before any restart.
        Assert.Equal(2, HeroesTinySlotData.instance.teamHeroes.Single(t => t.ID == got).onStage);
        Assert.Contains(got, PlayerPrefs.GetString("TeamHeroesTiny"));
        // one stage hero onto another swaps them
        Run("drag characterOnStage1 heroInTeamOnManage3");
        Assert.Equal($"1X02,{got},1X01,2X02,1X04,2X01", Team());
        Assert.Equal("stage1X02", Sprite("HeroesSpriteOnUIManage1"));
        Assert.Equal("stage1X01", Sprite("HeroesSpriteOnUIManage3"));
        // a team hero dragged from the bag onto another slot swaps too
        Run("drag characterManager2Icon2 heroInTeamOnManage6");
        Assert.Equal($"1X02,{got},1X01,2X01,1X04,2X02", Team());
        // a locked hero stays where it is, and a drop off the stage changes nothing
        Run("drag characterManager3Icon4 heroInTeamOnManage5", "drag characterOnStage5 characterManager1Slot1");
        Assert.Equal($"1X02,{got},1X01,2X01,1X04,2X02", Team());
        // The locked icon is put back under its own bag slot.
        Assert.Equal("characterManager3Slot4", Obj("characterManager3Icon4").transform.parent.name);
        // closed on the team screen right after the drops, the new team is there at the next start
        Run("key Escape");
        // Host.Run returns false once the program has ended, so this proves that ExitGame quit.
        // Launch then starts again on the same file.
        Assert.False(Host.Run("call GameManagerControl ExitGame"));
        Launch();
        Assert.Equal($"1X02,{got},1X01,2X01,1X04,2X02", Team());
        Assert.Equal("stage1X02", Sprite("HeroesSpriteOnUIManage1"));
        // The drop zone of slot 2 gets its hero ID back after the restart.
        Assert.Equal(got, Obj("heroInTeamOnManage2").GetComponent<DropZone>().id);
        Assert.True(Obj(BagIcon(got)).GetComponent<IconCharacterControl>().isSelected);
        Assert.False(Obj("characterManager1Icon3").GetComponent<IconCharacterControl>().isSelected);
    }

    [Fact]
    public void ProfileAndHeroCardShowTheHero()
    {
        Launch();
        // 3X01 is locked, so its profile does not open.
        Run("call GameManagerControl OpenProfileHero characterManager3Icon1");
        Assert.False(Active("profilePanel"));
        Run("call GameManagerControl OpenProfileHero characterManager2Icon1");
        Assert.True(Active("profilePanel") && Active("mainManagerPanel"));
        Assert.Equal("Fox", TextOf("profileName"));
        Assert.Equal("1", TextOf("profileLevel"));
        Assert.Equal("stage2X01", Sprite("profileImage"));
        // Counts the active objects among the first five children of the named row, such as 5 for
        // a full row.
        int Stars(string s) => Enumerable.Range(1, 5).Count(i => Obj(s).transform.GetChild(i - 1).gameObject.activeSelf);
        // Fox's rows are flame 5, light 0, snow 0 and darkness 2. The card below lists the same
        // values in another order.
        Assert.Equal(new[] { 5, 0, 0, 2 }, new[] { "profileFlame", "profileLight", "profileSnow", "profileDarkNess" }.Select(Stars));
        // the hero card: Fox at level 3 with half the experience level 3 needs
        var card = Obj("CharacterControllerGame").GetComponent<CharacterControllerGame>();
        // The fields are set before the card is activated, so it shows these values when it opens.
        card.ID = "2X01";
        card.level = 3;
        card.exp = HeroesData.instance.expHerosRequire[3].exp / 2;
        Run("call CharacterControllerGame SetActive true");
        Assert.Equal(new[] { "Fox", "3", "50", "22", "Flame", "Fire Storm" },
            new[] { "Name", "Level", "Exp", "Power", "Sing", "Showdown" }.Select(s => TextOf($"heroes{s}Display")));
        // Same star counts as the profile, read in the order light, darkness, flame, snow.
        Assert.Equal(new[] { 0, 2, 5, 0 }, new[] { "lightStar", "darknessStar", "flameStar", "snowStar" }.Select(Stars));
        Assert.Equal("profile2X01", Sprite("spriteCharacter"));
    }

    [Fact]
    public void GoldRulesAndTheirLimits()
    {
        Launch();
        string[] labels = { "goldText", "goldTextInGacha", "goldTextInShop" };
        // Each check compares the game field, the saved player gold, all three labels and the
        // popup text.
        void Shows(int gold, string label, string note)
        {
            Assert.Equal(gold, Gold);
            Assert.Equal(gold, (int)PlayerData.instance.playerGold);
            Assert.All(labels, l => Assert.Equal(label, TextOf(l)));
            Assert.Equal(note, TextOf("showTextPopUpText"));
        }
        Run("call GameManagerControl SetGoldPlayer 1500");
        Shows(1500, "1,500", "คุณได้รับ 1,500 gold");
        // A negative amount lowers the balance (1,500 to 1,000) but leaves the popup text
        // unchanged.
        Run("call GameManagerControl SetGoldPlayer -500");
        Shows(1000, "1,000", "คุณได้รับ 1,500 gold");
        // The end-of-song credit adds 2,000 to give 3,000, again without a new popup.
        Run("call GameManagerControl SetGoldPlayerWhenEnd 2000");
        Shows(3000, "3,000", "คุณได้รับ 1,500 gold");
        // at the end of a song a credit of 300,000 zeroes the balance after the labels were set
        Run("call GameManagerControl SetGoldPlayerWhenEnd 300000");
        Shows(0, "303,000", "คุณกำลังทำอะไร");
        // The popup is built from the given text and the amount. The balance reaches 400,000
        // because it was 0.
        Run("call GameManagerControl SetGoldPlayerAndText \"โบนัส\" 400000");
        Shows(400000, "400,000", "โบนัส 400,000 gold");
        // A single 300,000 credit zeroes the balance here too, even from 400,000.
        Run("call GameManagerControl SetGoldPlayer 300000");
        Shows(0, "0", "คุณกำลังทำอะไร");
        // 299,999 is accepted, so the zeroing applies from 300,000 up.
        Run("call GameManagerControl SetGoldPlayer 299999");
        Shows(299999, "299,999", "คุณได้รับ 299,999 gold");
        // 299,999 plus 9,999,999 would pass ten million, yet the balance stops at 9,999,999 and
        // the popup shows the limit message instead of zeroing.
        Run("call GameManagerControl SetGoldPlayer 9999999");
        Shows(9999999, "9,999,999", "ถึงขีดจำกัดของการสะสม Gold แล้ว");
    }

    [Fact]
    public void NineMillionGoldResetsThePlayerWhoThenQuits()
    {
        // Each pass launches again on the same file. The previous pass deleted the Tutorial key,
        // which Launch sets again.
        foreach (var screen in new[] { "OpenMainMenu", "OpenGashapon" })
        {
            Launch();
            // One Normal spin raises the level total from 6 to 7, whether the hero is new or
            // levelled.
            Run("call GameManagerControl SetGoldPlayer 1000", "call GameManagerControl SpinNormal");
            SetGold(8999999);
            // At 8,999,999, opening the screen triggers nothing and the levels stay as they were.
            Run("call GameManagerControl " + screen);
            Assert.False(Active("playerHack"));
            Assert.Equal(7, Levels);
            SetGold(9000000);
            Run("call GameManagerControl " + screen);
            // At 9,000,000, opening the screen shows the warning, zeroes the gold, cuts the heroes
            // back to six at level 1 and deletes the Tutorial key.
            Assert.True(Active("playerHack"));
            Assert.Equal(0, Gold);
            Assert.True(PlayerData.instance.ownHeroesList.Count == 6 && Levels == 6);
            Assert.False(PlayerPrefs.HasKey("Tutorial"));
            // The program must still run after 9.8 seconds and end by 10.1.
            Assert.True(Host.Run("wait 9.8"));
            Assert.False(Host.Run("wait 0.3"));
        }
    }

    [Fact]
    public void SpinsStopAtTheirGoldCeilings()
    {
        Launch();
        // A refused spin keeps the gold and the level total and shows none of the three capsules.
        void Stays(string kind)
        {
            int gold = Gold, levels = Levels;
            Run("call GameManagerControl Spin" + kind);
            Assert.Equal(gold, Gold);
            Assert.Equal(levels, Levels);
            Assert.False(On("gashaponM1") || On("gashaponM2") || On("gashaponM3"));
        }
        // Each ceiling is checked on both sides: refused at the first value and spun at one less.
        // The Champion spin is still free here.
        SetGold(9000000);
        Stays("Champion");
        SetGold(8999999);
        Spin("Champion", 3, 0);
        SetGold(9121222);
        Stays("Elite");
        SetGold(9121221);
        Spin("Elite", 2, 2500);
        SetGold(9211454);
        Stays("Normal");
        SetGold(9211453);
        Spin("Normal", 1, 1000);
    }

    [Fact]
    public void TestBuildHelpersRunOnlyInTheTestBuild()
    {
        Launch();
        // In a normal build both helpers do nothing: the gold stays 0 and the level total stays 6.
        Run("call GameManagerControl SetUpGold", "call GameManagerControl SpinLoopForTest", "wait 1");
        Assert.Equal(0, Gold);
        Assert.Equal(6, Levels);
        // Setting the bundle version to "Test" turns the helpers on.
        GoogleAnalyticsV4.instance.bundleVersion = "Test";
        Run("call GameManagerControl SetUpGold");
        Assert.Equal(2500, Gold);
        Assert.Equal("คุณได้รับ 2,500 gold", TextOf("showTextPopUpText"));
        // refills 1000 and spins Normal each frame until Rabbit (1X01) is drawn
        Run("call GameManagerControl SpinLoopForTest", "wait 3");
        // After three seconds the loop has drawn Rabbit once, which raised it to level 2, and the
        // gold reads 2,500.
        int levels = Levels;
        Assert.Equal("1X01", Game.d_spinID);
        Assert.Equal(2, Own("1X01").Level);
        Assert.Equal(2500, Gold);
        // One more second with no level change shows that the loop has stopped.
        Run("wait 1");
        Assert.Equal(levels, Levels);
    }
}
