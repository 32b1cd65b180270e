/*
 * Creates the shared assets once and registers a builder for each scene with the engine, so
 * loading a scene by name rebuilds its objects in code. Load fills the static fields that the
 * builders later hand to scripts, so it must run before any scene opens. Each builder makes
 * GameObjects through Obj, Add, Text and Button and wires clicks and UI events to script methods.
 * It then fills serialized fields by name with Set before the scene's first Awake. Open queues a
 * load and runs a few frames so Awake, Start and the first updates happen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity's part: the assets, loaded once, and each scene built in code as its scene file would be,
/// with blank placeholders for art and sound.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The same instances are handed to every scene built, so changes that one scene's scripts make
    /// to them are seen by the next scene.
    /// </summary>
    public static SavingSystem save;
    public static AILevelController levels;
    public static AITextureCollection textures;
    public static AudioMixer mixer;
    public static Material bodyMaterial, dressMaterial;

    public static void Load()
    {
        save = ScriptableObject.CreateInstance<SavingSystem>();
        save.playerSave = "playerSave";
        save.playerSettings = new PlayerSettings();
        // currentLevel counts from 1; LevelManager turns level 1 into index 0 of aILevelDatas.
        save.currentLevel = 1;

        levels = ScriptableObject.CreateInstance<AILevelController>();
        levels.roundNumber = 1;
        // Levels 1 to 30 become "Fighter 1" to "Fighter 30" at indices 0 to 29.
        levels.aILevelDatas = Enumerable.Range(1, 30).Select(Opponent).ToList();

        textures = ScriptableObject.CreateInstance<AITextureCollection>();
        textures.bodyTextures = Blanks<Texture>("Body", 3);
        textures.dressTextures = Blanks<Texture>("Dress", 3);
        bodyMaterial = new Material { name = "Body" };
        dressMaterial = new Material { name = "Dress" };
        mixer = new AudioMixer { name = "Mixer" };

        // Registration order is build order, so MainMenu is build index 0, Tutorial is 1, and so
        // on, for LoadScene(int).
        AddScene("MainMenu", MainMenu);
        AddScene("Tutorial", Tutorial);
        AddScene("RoadMap", RoadMap);
        // Career and QuickGame share one builder and differ only in the GameMode passed in.
        AddScene("Career", () => Fight(GameMode.Career));
        AddScene("QuickGame", () => Fight(GameMode.QuickGame));
        AddScene("TestTexture", TestTexture);
    }

    /// <summary>Opens a scene as pressing Play in it would, and lets its first frames run.</summary>
    public static void Open(string name)
    {
        SceneManager.LoadScene(name);
        // At the 0.02 s step, 0.1 s is five frames. The load happens at the end of the first
        // frame, so the new scene's scripts get Awake and Start in the second.
        Engine.Run(0.1f);
    }

    /// <summary>Sets serialized fields, private ones too, as Unity's serializer does.</summary>
    public static void Set(object target, params (string field, object value)[] fields)
    {
        foreach ((string field, object value) in fields)
        {
            // These flags find public and private instance fields, but not private fields declared
            // on a base class. A misspelled name makes GetField return null, so SetValue throws. A
            // value of the wrong type also throws.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }
    }

    static void AddScene(string name, Action build) => Engine.AddScene(name, () =>
    {
        // The banner marks each load in the transcript before the scene's objects exist.
        Console.WriteLine("[scene " + name + "]");
        build();
    });

    static AILevelData Opponent(int level)
    {
        AILevelData data = ScriptableObject.CreateInstance<AILevelData>();
        data.name = data.characterName = "Fighter " + level;
        // For example, level 10 gives health 200 and damage 15 and is a Boss because 10 % 10 is 0.
        // Levels 10, 20 and 30 are the only bosses.
        data.characterHealth = 100 + 10 * level;
        data.characterDamage = 5 + level;
        data.aILevel = level % 10 == 0 ? AILevel.Boss : AILevel.Normal;
        return data;
    }

    /// <summary>
    /// For example, Blanks&lt;Texture&gt;("Body", 3) gives objects named "Body 1", "Body 2" and
    /// "Body 3".
    /// </summary>
    static List<T> Blanks<T>(string name, int count) where T : UnityEngine.Object, new() =>
        Enumerable.Range(1, count).Select(i => new T { name = name + " " + i }).ToList();

    /// <summary>
    /// 44100 samples at 44100 Hz on one channel make one second of mono audio, not streamed.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject created = new GameObject(name);
        // A null parent leaves the object at the root, where Player.Look starts its walk.
        created.transform.SetParent(parent?.transform);
        // Inactive objects such as Match Result, Boss Won, Get Ready and Fight are skipped by Look
        // and by the engine's script messages until something activates them.
        created.SetActive(active);
        return created;
    }

    /// <summary>
    /// Each component gets its own named GameObject, which is the name Player uses to find it.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
    {
        TextMeshProUGUI label = Add<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    static Button Button(string name, GameObject parent, Action onClick)
    {
        Button button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    static void MainMenu()
    {
        SoundManager music = Add<SoundManager>("Music");
        music.gameObject.AddComponent<AudioSource>().clip = Clip("Music");

        GameObject canvas = Obj("Canvas");
        SceneController scenes = Add<SceneController>("SceneController");
        Button("Tutorial", canvas, scenes.StartTutorials);
        // The Career button opens the RoadMap first; QuickGame goes straight into a fight.
        Button("Career", canvas, () => scenes.LoadScene_Name("RoadMap"));
        Button("QuickGame", canvas, () => scenes.LoadScene_Name("QuickGame"));
        Button("Exit", canvas, scenes.Exit);

        SettingsSystem settings = Add<SettingsSystem>("SettingsSystem");
        GameObject panel = Obj("Settings", canvas);
        TMP_InputField playerName = Add<TMP_InputField>("PlayerName", panel);
        // These listeners discard the event's argument. The settings methods reach the widgets
        // through the fields that the Set call below assigns.
        playerName.onEndEdit.AddListener(text => settings.PlayerNameChanged());
        Toggle mute = Add<Toggle>("Mute", panel);
        mute.onValueChanged.AddListener(on => settings.isVolumeMuted());
        Slider bgm = Add<Slider>("BGM", panel);
        bgm.onValueChanged.AddListener(value => settings.BGMChanged());
        Slider sfx = Add<Slider>("SFX", panel);
        sfx.onValueChanged.AddListener(value => settings.SFXChanged());
        Button("Defaults", panel, settings.Default_ResetSettings);
        Button("Reset", panel, settings.Reset_ResetSettings);
        Button("Cheat", panel, () => settings.Level_Cheat(10));
        // These strings must match SettingsSystem's field names exactly. They are set before the
        // scene's first frame, so its Awake already sees them.
        Set(settings, ("savingSystem", save), ("playerName", playerName), ("muteVolume", mute), ("bGMVolume", bgm),
            ("sFXVolume", sfx), ("audioMixer", mixer));

        SocialPlatformsManager social = Add<SocialPlatformsManager>("SocialPlatformsManager");
        Button("SignIn", canvas, social.Authenticate);
        Button("Achievements", canvas, social.ShowAchievements);
        Button("Leaderboard", canvas, social.ShowLeaderBoard);
    }

    static void Tutorial()
    {
        GameObject canvas = Obj("Canvas");
        SceneController scenes = Add<SceneController>("SceneController");
        TutorialManager manager = Add<TutorialManager>("TutorialManager");
        UIInputEventListener listener = Add<UIInputEventListener>("UIInputEventListener");
        // Each input button calls the listener's OnEventInvoked with its word, and manager.UIInput
        // is attached to the listener's OnCallbackRecieved.
        listener.OnCallbackRecieved.AddListener(manager.UIInput);

        GameObject panel = Obj("Instructions", canvas);
        TextMeshProUGUI instruction = Text("Instruction", panel);
        Button("Continue", panel, manager.ContinueButton);

        List<string> words = new List<string> { "Jab", "Cross", "Kick" };
        GameObject inGameUI = Obj("InGameUI", canvas);
        // Player.Press checks every ancestor CanvasGroup, so this one group switches all the input
        // buttons at once.
        inGameUI.AddComponent<CanvasGroup>();
        // inputs[i] belongs to words[i]: 0 is Jab, 1 is Cross and 2 is Kick.
        List<GameObject> inputs = words.Select(word => Button(word, inGameUI, () => listener.OnEventInvoked(word)).gameObject).ToList();

        // Two entries, "Step 1" and "Step 2", each get a Combo text, a background Image and the
        // "To do" and "Done" sprites.
        TutorialCombo[] checklist = Enumerable.Range(1, 2).Select(i =>
        {
            TutorialCombo entry = Add<TutorialCombo>("Step " + i, canvas);
            Set(entry, ("infoText", Text("Combo", entry.gameObject)), ("bgImage", entry.gameObject.AddComponent<Image>()),
                ("defaultImage", new Sprite { name = "To do" }), ("completedImage", new Sprite { name = "Done" }));
            return entry;
        }).ToArray();

        Tutorial lessons = new Tutorial
        {
            tutorial = new List<TutorialRequirements>
            {
                Lesson("Punches", new List<GameObject> { inputs[2] }, new[] { "Jab" }, new[] { "Cross" }),
                Lesson("Jab Kick", new List<GameObject>(), new[] { "Jab", "Kick" })
            },
            allRemovableElements = new AllRemovableElements { allRemovableButtons = new List<GameObject> { inputs[2] } }
        };

        Set(manager, ("ingameUI", inGameUI), ("instructionPanel", panel), ("inputList", words),
            ("restartButton", Button("Restart", canvas, scenes.StartTutorials).gameObject), ("instruction", instruction),
            ("tutorialData", lessons), ("uiList", checklist), ("debugText", Text("Debug", canvas)));
        Button("Menu", canvas, scenes.TutuorialCompleted);
    }

    /// <summary>
    /// Each params array becomes one SubCategory. For example, { "Jab", "Kick" } gives a single
    /// combo [Jab, Kick].
    /// </summary>
    static TutorialRequirements Lesson(string name, List<GameObject> hidden, params string[][] combos) => new TutorialRequirements
    {
        name = name,
        mainCategory = new MainCategory { subCategory = combos.Select(combo => new SubCategory { combo = combo.ToList() }).ToList() },
        removableElements = new RemovableElements { removableButtons = hidden }
    };

    static void RoadMap()
    {
        RoadMapManager map = Add<RoadMapManager>("RoadMapManager");
        GameObject canvas = Obj("Canvas");
        // The buttons are named "1" to "30" so they can be pressed by number. Each lambda captures
        // its own level value.
        List<Button> buttons = Enumerable.Range(1, 30).Select(level =>
        {
            Button button = Button(level.ToString(), canvas, () => map.LevelSelected(level));
            Text("Label", button.gameObject);
            return button;
        }).ToList();

        // Objs gives three chapters and three belt locks. The unlocked colour is full white and
        // the locked one is half grey.
        Set(map, ("ifInteractable", new Color(1, 1, 1, 1)), ("ifNotInteractable", new Color(0.5f, 0.5f, 0.5f, 1)),
            ("chapters", Objs("Chapter", canvas)), ("savingSystem", save), ("levelButton", buttons), ("beltLocks", Objs("Belt Lock", canvas)));
        Button("Back", canvas, map.Back);
    }

    static List<GameObject> Objs(string name, GameObject parent) => Enumerable.Range(1, 3).Select(i => Obj(name + " " + i, parent)).ToList();

    static void Fight(GameMode gameMode)
    {
        LevelManager level = Add<LevelManager>("LevelManager");
        level.savingSystem = save;
        level.levelController = levels;
        level.gameMode = gameMode;
        // Index 4 is Fighter 5: health 150, damage 10, Normal.
        level.levelData = levels.aILevelDatas[4]; // QuickGame's opponent; a career takes its level's in Awake

        SceneController scenes = Add<SceneController>("SceneController");
        RoundManager round = Add<RoundManager>("RoundManager");
        TimeManager time = Add<TimeManager>("TimeManager");

        GameObject player = Fighter("Player", "Player");
        player.AddComponent<PlayerMovement>();
        // The strike AudioSource is a child object of the player fighter.
        Set(player.AddComponent<SoundHandler>(), ("audioStrike", Add<AudioSource>("Strike", player)));
        GameObject opponent = Fighter("Opponent", "Enemy");
        opponent.AddComponent<AIController>();

        GameObject canvas = Obj("Canvas");
        GameObject hud = Obj("HUD", canvas);
        round.levelManager = level;
        round.playerHealth = Add<Image>("Player Health", hud);
        round.opponentHealth = Add<Image>("Opponent Health", hud);
        round.playerWinIndicator = Indicator("Player Wins", hud);
        round.opponentWinIndicator = Indicator("Opponent Wins", hud);
        Button("Continue", canvas, round.OnContnue);
        Button("Exit", canvas, scenes.BackToMainMenu);

        // Match Result is built inactive. Its You Win and You Lose panels are active children, so
        // they show only once this parent is activated.
        round.normalMatchWinState = Obj("Match Result", canvas, false);
        round.youWinPanal = Obj("You Win", round.normalMatchWinState);
        Button("Next", round.youWinPanal, round.MatchEnd);
        round.youLosePanal = Obj("You Lose", round.normalMatchWinState);
        Button("Map", round.youLosePanal, round.MatchExit);

        GameObject bossWon = Obj("Boss Won", canvas, false);
        Image belt = Add<Image>("Belt", bossWon);
        Button("Next", bossWon, round.MatchEnd);
        GameObject koPanel = Obj("KO", canvas);
        GameObject timePanel = Obj("Time Up", canvas);

        Set(round, ("bossWon", bossWon), ("whenBossWon", new List<GameObject> { hud, koPanel, timePanel }), ("winnerPanal", koPanel),
            ("winnerPanalTime", timePanel), ("winnerText", Text("Winner", canvas)), ("roundInfo", Text("Round Info", hud)),
            ("alphaValueTrans", new Color(1, 1, 1, 0.2f)), ("alphaValueOpaque", new Color(1, 1, 1, 1)), ("sceneController", scenes),
            ("beltImage", belt), ("belts", Blanks<Sprite>("Belt", 3)));

        // Each round is set to 0:30. Five round-number clips, "1" to "5", cover a boss's best of
        // five.
        Set(time, ("minute", 0), ("second", 30), ("countDownTimeText", Text("Countdown", hud)), ("roundManager", round),
            ("audioSourceRound", time.gameObject.AddComponent<AudioSource>()), ("roundClip", Clip("Round")), ("fightClip", Clip("Fight")),
            ("getReadyClip", Clip("Get Ready")), ("roundNumbers", Enumerable.Range(1, 5).Select(i => Clip(i.ToString())).ToList()),
            ("getReady", Obj("Get Ready", canvas, false)), ("fight", Obj("Fight", canvas, false)),
            ("damageManagerPlayer", player.GetComponent<DamageManager>()), ("damageManagerOppo", opponent.GetComponent<DamageManager>()));
    }

    static RoundWinIndicator Indicator(string name, GameObject parent)
    {
        GameObject icons = Obj(name, parent);
        return new RoundWinIndicator { Round1 = Add<Image>("Win 1", icons), Round2 = Add<Image>("Win 2", icons), Round3 = Add<Image>("Win 3", icons) };
    }

    /// <summary>A fighter with its health, hit reaction, animator and a ragdoll of three bones.</summary>
    static GameObject Fighter(string name, string tag)
    {
        GameObject fighter = Obj(name);
        // HitReaction compares these tags to credit a timed-out round to the player or the
        // opponent.
        fighter.tag = tag;
        fighter.AddComponent<DamageManager>();
        fighter.AddComponent<HitReaction>();
        fighter.AddComponent<Rigidbody>();
        List<CapsuleCollider> spine = new List<CapsuleCollider> { Bone<CapsuleCollider>("Spine", fighter) };
        List<BoxCollider> chest = new List<BoxCollider> { Bone<BoxCollider>("Chest", fighter) };
        List<SphereCollider> head = new List<SphereCollider> { Bone<SphereCollider>("Head", fighter) };
        // Each ragdoll list holds a single bone. The root's own CapsuleCollider and Animator fill
        // mainCollider and ragDoll.
        Set(fighter.AddComponent<RagDoll>(), ("ragDollsCapsule", spine), ("ragDollsBox", chest), ("ragDollsSphere", head),
            ("mainCollider", fighter.AddComponent<CapsuleCollider>()), ("ragDoll", fighter.AddComponent<Animator>()));
        return fighter;
    }

    static T Bone<T>(string name, GameObject fighter) where T : Collider, new()
    {
        T bone = Add<T>(name, fighter);
        // Each bone carries its own Rigidbody, apart from the root's.
        bone.gameObject.AddComponent<Rigidbody>();
        return bone;
    }

    static void TestTexture()
    {
        TestTexture test = Add<TestTexture>("TestTexture");
        test.aITextureCollection = textures;
        Set(test, ("materialBody", bodyMaterial), ("materialDress", dressMaterial));
    }
}
