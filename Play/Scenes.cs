/*
 * Builds the splash and game scenes as object trees in code. Each builder clears the roots list
 * and creates objects and components through small helpers. Data loads inspector values from JSON
 * on selected components. Wire runs last and fills empty serialized fields from objects named like
 * those fields, so renaming an object breaks its link. Note templates are built apart from the
 * roots, wired on their own and made into prefabs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Play;

// The game's two scenes, laid out in code as the editor held them. Each object is named after the
// field or class that holds it; inspector values come from Data/<Component>.json before Awake.
public static class Scenes
{
    /// <summary>
    /// These are the parentless objects of the scene being built. Go adds to the list, each builder
    /// clears it, and Wire searches it.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// Each lane letter gets one game button and one tutorial button.
    /// </summary>
    static readonly string[] Lanes = { "A", "B", "C", "D", "E", "F" };
    /// <summary>
    /// The index here becomes effectID: Light 0, Darkness 1, Flame 2, Snow 3.
    /// </summary>
    static readonly string[] Elements = { "Light", "Darkness", "Flame", "Snow" };
    /// <summary>
    /// The song detail panel gets one score text, one grade text and one button per class, added to
    /// SongDetail's lists in this order.
    /// </summary>
    static readonly string[] Classes = { "Easy", "Normal", "Hard" };

    public static void Splash()
    {
        roots.Clear();
        // The analytics object outlives scene loads, so it is made only while no instance is
        // registered; reloading the splash does not duplicate it.
        if (GoogleAnalyticsV4.instance == null)
            Object.DontDestroyOnLoad(Data(Add<GoogleAnalyticsV4>("GoogleAnalyticsV4")));
        var s = Data(Add<Splashscreen>("Splashscreen"));
        Add<CanvasGroup>("logoCompany", s.transform).gameObject.AddComponent<Image>();
        Img("logoAmmonite", s.transform);
        Img("logoGame", s.transform);
        Txt("detailVersion", s.transform);
        Go("newVersionPanel", s.transform, false);
        // Wire comes last so that every object of this scene exists when fields are matched by
        // name.
        Wire();
    }

    public static void Game()
    {
        roots.Clear();
        // Data must load first: the speed and size sliders below start from gm.noteSpeed and
        // gm.noteSize.
        var gm = Data(Add<GameManagerControl>("GameManagerControl"));
        var ui = gm.transform;
        Add<AudioSource>("gameAudio", ui);

        // Panel leaves its objects inactive by default; only the main menu starts active here.
        var menu = Panel("mainMenuPanel", ui, true);
        Txts(menu, "goldText");
        Gos(menu, true, "effectMainMenuPanel1", "effectMainMenuPanel2");
        var view = Go("viewPanel", menu).transform;

        var setting = Panel("settingPanel", ui);
        // The Slider helper sets the start value before any listener is added, so building fires
        // no callbacks. The listeners ignore the new value and only call gm's methods.
        Slider("speedSlider", setting, 0.5f, 3f, gm.noteSpeed).onValueChanged.AddListener(_ => gm.SetUpSpeed());
        Slider("sizeSlider", setting, 1.5f, 5f, gm.noteSize).onValueChanged.AddListener(_ => gm.SetUpSize());
        Slider("delaySlider", setting, 0, 8, 4).onValueChanged.AddListener(_ => gm.SetUpNoteStart());
        Slider("soundGamePlaySlider", setting, 0, 10, 5).onValueChanged.AddListener(_ => gm.SetSoundGamePlay());
        Txts(setting, "noteSpeedText", "noteSizeText", "noteStartText");
        Gos(setting, true, "effectEnable");
        Gos(setting, false, "effectDisable");

        var manage = Panel("mainManagerPanel", ui);
        var stage = Go("stageSlots", manage).transform;
        // The six stage slots are numbered 1 to 6 as OnStageIndex. Each pass adds one entry to
        // each of gm's four lists, so index i-1 in all of them refers to the same slot.
        for (int i = 1; i <= 6; i++)
        {
            var z = Add<DropZone>("heroInTeamOnManage" + i, stage);
            z.tag = "Table";
            z.isOnStage = true;
            z.OnStageIndex = i;
            gm.heroInTeamOnManage.Add(z);
            // The icon is the slot's only child, so GetChild(0) on a stage slot finds it, as
            // HeroesTinySlotData relies on.
            gm.characterOnStageList.Add(Icon("characterOnStage" + i, z.transform));
            gm.HeroesSpriteOnUIManage.Add(Img("HeroesSpriteOnUIManage" + i, manage));
            gm.characterButtonOnStageList.Add(Img("characterButtonOnStage" + i, manage));
        }
        // Three bags of four slots make twelve more icons; these go into no gm list and are known
        // only by name.
        for (int m = 1; m <= 3; m++)
        {
            var bag = Go("characterManager" + m, manage).transform;
            for (int i = 1; i <= 4; i++)
                Icon("characterManager" + m + "Icon" + i, Add<DropZone>("characterManager" + m + "Slot" + i, bag).transform);
        }
        var profile = Go("profilePanel", manage, false).transform;
        Img("profileImage", profile);
        Txts(profile, "profileName", "profileLevel");
        foreach (var e in new[] { "profileFlame", "profileLight", "profileSnow", "profileDarkNess" })
            Txt("title", Stars<CountStar>(e, profile, 5).transform).text = e;

        var detail = Panel("songDetail", ui);
        Txts(detail, "songNameText", "songSingerText", "songOriginalText", "songElementText");
        Img("songPosterImage", detail);
        Gos(detail, true, "hardLock");

        var game = Panel("mainGamePanel", ui);
        Slider("songTime", game, 0, 1, 0);
        Txts(game, "gameScoreText", "gameComboText", "nameSongText", "timeSong", "timeInitSong", "multiplyScoreText", "test_good_bad");
        // This is set by hand before Wire because the lane buttons below copy it straight away.
        gm.gameComboText = game.Find("gameComboText").GetComponent<Text>();
        // One template per note kind is shared by all six lanes.
        var note = Note<NoteControl>("noteGameObject");
        var fever = Note<NoteControl>("noteGameObject_new");
        var lanes = Go("gameButtons", game).transform;
        foreach (var l in Lanes)
        {
            var b = Lane<ButtonControl>("gameButton" + l, lanes);
            b.buttonsString = l;
            b.noteGameObject = b.noteTestGameObject = note;
            b.noteGameObject_new = fever;
            b.gamComboText = gm.gameComboText;
        }
        Gos(game, false, "pausePanel", "giveupPanel");
        Txts(Go("countForStart", game, false).transform, "countForStartText");

        var result = Panel("resultPanel", ui);
        Txts(result, "resultSongName", "resultGood", "resultGeart", "resultBad", "resultScore", "resultCoin");
        Img("resultGrade", result);
        Gos(result, false, "resultGradePerfect", "resultGradeS", "resultGradeA", "resultGradeB", "resultGradeC", "resultPanel_back_bt", "resultPanel_play_bt");

        var gasha = Panel("gashaponPanel", ui);
        Txts(gasha, "goldTextInGacha", "buttonsChampoinPrice");
        Gos(gasha, false, "pageGashapon", "gasha_open");
        // Each of the three gashapon objects starts inactive with one image child.
        for (int i = 1; i <= 3; i++) Img("chara_blackM" + i, Go("gashaponM" + i, gasha, false).transform);
        var show = Go("gashaShowCharacter", gasha, false).transform;
        Img("chara_OpenBall", show);
        Txts(show, "character_name");
        var noti = Go("unlockNotiPanel", gasha, false).transform;
        Txt("gacharSameHero", noti, false);
        Txt("gacharNewHero", noti, false);

        Txts(Panel("shopShowPanel", ui), "goldTextInShop");
        var album = Panel("albumPanel", ui);
        // Img takes no active flag, so this image is switched off after creation.
        Img("bigImagePanel", album).gameObject.SetActive(false);
        Gos(ui, false, "popUpExitPanel", "newClassPopUp", "unlockNewAlbum", "rateApp", "playerHack", "lossData");
        Txts(Go("unlockNewSong", ui, false).transform, "unlockNewSongText");

        // the game's singletons and data
        var sys = Go("Managers").transform;
        // PlayerData is the one manager here that reads no JSON file.
        Add<PlayerData>("PlayerData", sys);
        Data(Add<HeroesData>("HeroesData", sys));
        Data(Add<HeroesDataManager>("HeroesDataManager", sys));
        Add<HeroesTinySlotData>("HeroesTinySlotData", sys);
        Add<MissionData>("MissionData", sys);
        // The song list must be loaded before the loop. One poster per song is placed under the
        // main menu's viewPanel and named by IdSong; an empty list makes no posters.
        var songs = Data(Add<SongDataManager>("SongDataManager", sys));
        foreach (var s in songs.songList)
        {
            var p = Add<DataProterList>("poster" + s.IdSong, view);
            Img("posterImage", p.transform);
            Go("showNew", p.transform);
            p.gameObject.AddComponent<Button>().onClick.AddListener(p.ClickThis);
            songs.posters.Add(p);
        }
        var sd = Add<SongDetail>("SongDetail", sys);
        foreach (var c in Classes)
        {
            sd.scoreTexts.Add(Txt("scoreTexts" + c, detail));
            sd.gradeTexts.Add(Txt("gradeTexts" + c, detail));
            sd.classButtons.Add(Add<Button>("classButtons" + c, detail));
        }
        var albums = Data(Add<AlbumControl>("AlbumControl", sys));
        // Albums follow the same pattern: one clickable entry per loaded album, named by idAlbum,
        // under the album panel.
        foreach (var a in albums.albums)
        {
            var e = Add<AlbumSetting>("album" + a.idAlbum, album);
            Img("imageAlbum", e.transform);
            Go("lockAlbum", e.transform);
            e.gameObject.AddComponent<Button>().onClick.AddListener(e.ClickAlbum);
            albums.entries.Add(e);
        }
        var n = Add<NotificationControl>("NotificationControl", sys).transform;
        // The tree here is NotificationControl, then an inactive mainPanel, then showTextPopUp,
        // then its text.
        Txts(Go("showTextPopUp", Go("mainPanel", n, false).transform).transform, "showTextPopUpText");
        var ngp = Go("NotificationPanel", Add<NotificationGamePlay>("NotificationGamePlay", sys).transform, false).transform;
        Txts(Go("LevelUp", ngp).transform, "LevelUpLevelText", "LevelUpRewardText");
        Txts(Go("Mission", ngp).transform, "MissionRewardText");
        Txts(Go("Notification", ngp).transform, "NotificationText");
        var sound = Data(Add<GameSoundManager>("GameSoundManager", sys)).transform;
        Add<AudioSource>("bgmAudio", sound).loop = true;
        Add<AudioSource>("effectAudio", sound);
        var lfw = Data(Add<LoadFromWeb>("LoadFromWeb", sys)).transform;
        var saveLoad = Go("mainMenuSaveAndLoad", lfw, false).transform;
        // This builds logInSave with emailInputSaveGame and passwordInputSaveGame, and logInLoad
        // with the LoadGame pair.
        foreach (var (panel, io) in new[] { ("logInSave", "SaveGame"), ("logInLoad", "LoadGame") })
        {
            var p = Go(panel, saveLoad, false).transform;
            Add<InputField>("emailInput" + io, p);
            Add<InputField>("passwordInput" + io, p);
        }
        Txts(saveLoad.Find("logInSave"), "detailSave");
        Txts(saveLoad.Find("logInLoad"), "detailLoad");
        Txts(saveLoad, "detailLogin", "accountName");
        Gos(saveLoad, true, "mainMenuSave", "mainMenuLoad");
        Gos(lfw, false, "waitBG");
        var tut = Add<TutorialGame>("TutorialGame", sys);
        var tutPanel = Go("tutorialPanel", tut.transform, false).transform;
        var tutNote = Note<NoteControlTutorial>("noteTutorial");
        var tutLanes = Go("tutorialLanes", tutPanel).transform;
        foreach (var l in Lanes)
        {
            var b = Lane<ButtonControlTutorial>("tutorialButton" + l, tutLanes);
            // The tutorial has one note template that fills all three note fields.
            b.noteGameObject = b.noteGameObject_new = b.noteTestGameObject = tutNote;
            b.gamComboText = gm.gameComboText;
            tut.tutorialButtons.Add(b);
        }
        Txt("tapPrompt", tutPanel, false).text = "Tap!";
        // Listeners run in the order added: the game manager's OpenTutorialGame first, then
        // TutorialStart1.
        var tutOpen = Add<Button>("openTutorialGame", menu).onClick;
        tutOpen.AddListener(gm.OpenTutorialGame);
        tutOpen.AddListener(tut.TutorialStart1);

        // the stage
        var st = Go("Stage").transform;
        var fx = Add<EffectColtrol>("EffectColtrol", st);
        for (int i = 1; i <= 6; i++) Add<SpriteRenderer>("heroesPosition" + i, fx.transform);
        // The pools hold 10, 10 and 20 inactive MoveUpObjects, named by pool plus a number from 1.
        foreach (var (pool, count) in new[] { ("mainEffectSongGood", 10), ("mainEffectSongGreat", 10), ("mainEffectFerver", 20) })
        {
            var p = Go(pool, st).transform;
            for (int i = 1; i <= count; i++) Add<MoveUpObject>(pool + i, p, false);
        }
        Gos(st, false, "ferver_Stage1", "ferver_Stage2", "effectSong");
        for (int i = 0; i < Elements.Length; i++)
        {
            var e = Elements[i];
            fx.effectShowDownList.Add(new EffectShowDownInGame { effectAura = Go("showDownAura" + e, st, false), effectStage = Go("showDownStage" + e, st, false), effectID = i, type = e });
            fx.effectGoodBadList.Add(new EffectGoodBadInStage { effect = Go("goodBad" + e, st, false), effectID = i, type = e });
            // The sing effects are made with new GameObject rather than Go, so they never enter
            // roots and act only as prefabs.
            var sing = new GameObject("singEffect" + e);
            sing.AddComponent<SpriteRenderer>();
            Engine.MakePrefab(sing);
            fx.effectSongList.Add(new EffectSongInGame(sing, i, e, 0));
        }
        var lc = Data(Add<LightControl>("LightControl", st));
        foreach (var s in new[] { "BG1", "BG2", "Stage1", "Stage2" }) Add<SpriteRenderer>(s, lc.transform);
        // Each call makes three SpriteRenderer objects, such as LightA1 to LightA3, under
        // LightControl.
        GameObject[] Lights(string g) => Enumerable.Range(1, 3).Select(i => Add<SpriteRenderer>(g + i, lc.transform).gameObject).ToArray();
        lc.LightA = Lights("LightA");
        lc.LightB = Lights("LightB");
        lc.LightC = Lights("LightC");
        var fans = Add<FansColtroler>("FansColtroler", st);
        // These three inactive objects are the whole fever list that FansColtroler switches.
        for (int i = 1; i <= 3; i++) fans.effectFever.Add(Go("effectFever" + i, fans.transform, false));
        var sdt = Add<ShowDownTextControl>("ShowDownTextControl", st).transform;
        Gos(sdt, true, "darkPanel", "lightPanel", "flamePanel", "snowPanel");
        Txts(Go("namePanel", sdt).transform, "skillNameText", "skillDetailText");

        // the smaller behaviours
        Add<Reporter>("Reporter").gameObject.AddComponent<ReporterGUI>();
        // The card is an inactive root; Wire still reaches it because it includes inactive
        // children.
        var card = Data(Add<CharacterControllerGame>("CharacterControllerGame", null, false)).transform;
        foreach (var e in new[] { "lightStar", "darknessStar", "flameStar", "snowStar" }) Stars<StarControl>(e, card, 5);
        Txts(card, "heroesNameDisplay", "heroesLevelDisplay", "heroesExpDisplay", "heroesPowerDisplay", "heroesSingDisplay", "heroesShowdownDisplay");
        Gos(card, true, "deleteHeroes", "addHeroes");
        Img("spriteCharacter", card);
        Add<Rotate>("Rotate");
        Add<RandomScaleHeroes>("RandomScaleHeroes");
        Add<Animator>("AnimationDelay").gameObject.AddComponent<AnimationDelay>();
        Gos(Add<Toggle>("SwitchPanels").gameObject.AddComponent<SwitchPanels>().transform, true, "Menu", "Panel");
        Gos(Add<SetItemForUser>("SetItemForUser").transform, true, "object1", "object2");
        // Data uses the generic type, so it loads SetVersionFromGoogle.json, not Text.json.
        Data(Add<Text>("SetVersionFromGoogle").gameObject.AddComponent<SetVersionFromGoogle>());
        Add<CanvasGroup>("EffectGood").gameObject.AddComponent<EffectGood>();
        Add<Start>("Start");
        Wire();
    }

    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // SetParent with false keeps local position, rotation and scale as they are. Only
        // parentless objects become roots.
        if (parent != null) g.transform.SetParent(parent, false);
        else roots.Add(g);
        // Activity is set after parenting, so an inactive flag applies to the placed object.
        g.SetActive(active);
        return g;
    }
    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Go(name, parent, active).AddComponent<T>();
    /// <summary>
    /// A panel is a Canvas object that starts inactive unless asked otherwise.
    /// </summary>
    static Transform Panel(string name, Transform parent, bool active = false) => Add<Canvas>(name, parent, active).transform;
    static Text Txt(string name, Transform parent, bool active = true) => Add<Text>(name, parent, active);
    static Image Img(string name, Transform parent) => Add<Image>(name, parent);
    static void Txts(Transform parent, params string[] names) { foreach (var n in names) Txt(n, parent); }
    static void Gos(Transform parent, bool active, params string[] names) { foreach (var n in names) Go(n, parent, active); }

    /// <summary>
    /// The range is set before the value because Slider clamps value to its range. From the default
    /// 0 to 1 range, setting 4 first would clamp it to 1.
    /// </summary>
    static Slider Slider(string name, Transform parent, float min, float max, float value)
    {
        var s = Add<Slider>(name, parent);
        s.minValue = min;
        s.maxValue = max;
        s.value = value;
        return s;
    }

    /// <summary>
    /// Adds a T with count Image children named star1 upwards.
    /// </summary>
    static T Stars<T>(string name, Transform parent, int count) where T : Component
    {
        var s = Add<T>(name, parent);
        for (int i = 1; i <= count; i++) Img("star" + i, s.transform);
        return s;
    }

    // A hero icon: child 0 of its slot.
    static IconCharacterControl Icon(string name, Transform slot)
    {
        // IconCharacterControl reads its Draggable and Image with GetComponent, so both must sit
        // on the same object.
        var g = Go(name, slot);
        g.AddComponent<Image>();
        g.AddComponent<CanvasGroup>();
        g.AddComponent<LayoutElement>();
        g.AddComponent<Draggable>();
        return g.AddComponent<IconCharacterControl>();
    }

    static T Lane<T>(string name, Transform parent) where T : Component
    {
        var g = Go(name, parent);
        g.AddComponent<RectTransform>();
        g.AddComponent<Button>();
        // Each lane has two inactive aura children, ahead of the component added last.
        Gos(g.transform, false, "effectAura", "effectAuraFever");
        return g.AddComponent<T>();
    }

    // A note ring template: its ring Image first, then the grade effects it copies out.
    static GameObject Note<T>(string name) where T : MonoBehaviour
    {
        // The template is made outside Go, so it is not a root; only the Wire(g) call below links
        // it.
        var g = new GameObject(name);
        // Only the game note gets the "Note" tag; the tutorial note does not.
        if (typeof(T) == typeof(NoteControl)) g.tag = "Note";
        g.AddComponent<RectTransform>();
        g.AddComponent<CanvasGroup>();
        // The ring must be child 0, because NoteControl hides the Image at GetChild(0) on a hit.
        Img("ring", g.transform);
        foreach (var e in new[] { "feverEffect", "goodEffect", "geatEffect", "badEffect", "noteEffect" })
            Add<CanvasGroup>(e, g.transform, false).gameObject.AddComponent<EffectGood>();
        g.AddComponent<T>();
        Wire(g);
        // The template becomes a prefab only after wiring, so the copies carry its links.
        Engine.MakePrefab(g);
        return g;
    }

    static T Data<T>(T c) where T : Component
    {
        // The file path is the base directory, then Data, then the type name with .json, such as
        // Data/GameManagerControl.json. FromJsonOverwrite changes only the fields present in the
        // file, and a missing file throws.
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", typeof(T).Name + ".json")), c);
        return c;
    }

    // As the editor's references: each empty object field of the game's behaviours gets the object
    // named after it, looked for under the behaviour first, then in the whole scene; strings, lists
    // and arrays are never null, as the engine deserializes them.
    static void Wire(GameObject top = null)
    {
        // Field lookup walks base types only while they stay in the game's assembly, so engine
        // base classes add no fields.
        var asm = typeof(GameManagerControl).Assembly;
        // With a top object, only its tree is wired; otherwise every root is wired, inactive
        // objects included.
        foreach (var b in (top != null ? new[] { top } : roots.ToArray()).SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)))
            for (var t = b.GetType(); t.Assembly == asm; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields that are neither public nor marked SerializeField are skipped, and so
                    // are fields already set, which keeps values from Data or from the builder.
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(b) != null) continue;
                    // Empty strings, arrays and lists replace null; since these are not object
                    // references, the next check then skips them.
                    if (f.FieldType == typeof(string)) f.SetValue(b, "");
                    else if (f.FieldType.IsArray) f.SetValue(b, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(b, Activator.CreateInstance(f.FieldType));
                    if (!(f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))) continue;
                    // The behaviour's own subtree is searched first, then each root in order, and
                    // the first match wins. A template has no scene-wide fallback.
                    var g = Named(b.transform, f.Name) ?? (top != null ? null : roots.Select(r => Named(r.transform, f.Name)).FirstOrDefault(x => x != null));
                    // A component field gets the named object's component of the field's type, or
                    // null if that object lacks it.
                    if (g != null) f.SetValue(b, f.FieldType == typeof(GameObject) ? g : g.GetComponent(f.FieldType));
                }
    }

    /// <summary>
    /// Searches depth first, and the starting object itself counts as a match.
    /// </summary>
    static GameObject Named(Transform t, string name) =>
        t.name == name ? t.gameObject : t.Cast<Transform>().Select(c => Named(c, name)).FirstOrDefault(x => x != null);
}
