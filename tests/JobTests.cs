/*
 * Each test starts from a reset engine with the scenes loaded and console output captured, then
 * drives the game by feeding input lines to Player.Do and checks scene names, shown objects, UI
 * text, mixer values and the serialized save. Helpers read state back: Saved deserializes the
 * PlayerSettings XML under "playerSave", Logged counts captured console lines, and Shown tests for
 * an active object of a given name. KO and WinOnTime end a round from the test side, and Career
 * opens the road map with a chosen unlocked count and presses a level button.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using EpicToonFX;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs of shared/JOBS.md, played through the example's scenes and input lines on the
/// stand-in engine. The engine is static, so the tests of this one class run one at a time.
/// </summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// Debug.Log in the stub writes through Console.WriteLine, so everything logged after the
    /// constructor's swap ends up here for Logged to count.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    /// <summary>
    /// Console.SetOut comes after Scenes.Load, so anything written while the scenes load goes to
    /// the real console and is not counted by Logged.
    /// </summary>
    public JobTests()
    {
        Engine.Reset();
        Scenes.Load();
        Console.SetOut(log);
    }

    public void Dispose() => Console.SetOut(console);

    static void Do(params string[] lines) => Array.ForEach(lines, Player.Do);

    /// <summary>
    /// Throws a NullReferenceException when no active object has that name, because GameObject.Find
    /// then returns null.
    /// </summary>
    static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// The stub's GameObject.Find matches only objects active in their hierarchy, so a hidden panel
    /// or one under a hidden parent counts as not shown.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    static string Scene() => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Reads the save again on every call, so a test sees it as last written; if nothing has been
    /// saved, GetString gives an empty string and Deserialize throws.
    /// </summary>
    static PlayerSettings Saved() =>
        (PlayerSettings)new XmlSerializer(typeof(PlayerSettings)).Deserialize(new StringReader(PlayerPrefs.GetString("playerSave")));

    /// <summary>
    /// Gives NaN when GetFloat reports that the parameter is not exposed.
    /// </summary>
    static float Mixer(string parameter) => Scenes.mixer.GetFloat(parameter, out float dB) ? dB : float.NaN;

    /// <summary>
    /// Counts exact matches after trimming, so a line logged twice counts 2 and a line with extra
    /// words counts 0; Trim also drops any carriage return left by splitting on '\n'.
    /// </summary>
    int Logged(string line) => log.ToString().Split('\n').Count(l => l.Trim() == line);

    /// <summary>A KO as the fight would report it: counted on the level controller, then the winner.</summary>
    static void KO(string winner)
    {
        // Any winner other than "Player" counts for the opponent, as the KO("Enemy") calls rely
        // on; the counter rises before WeHaveAWinner runs, so it already includes this round.
        if (winner == "Player") Scenes.levels.roundWinPlayer++; else Scenes.levels.roundWinOpponent++;
        Find<RoundManager>("RoundManager").WeHaveAWinner(winner, Find<Animator>(winner == "Player" ? "Player" : "Opponent"), "KO");
        Do("wait 5.1");
    }

    /// <summary>The player ends the round with the fuller health bar.</summary>
    static void WinOnTime()
    {
        // Only the opponent's fill is lowered, leaving the player's bar fuller, and the 40-second
        // wait runs past the round clock so the round is decided on time.
        Find<DamageManager>("Opponent").fillOpponent = 0.4f;
        Do("wait 40");
    }

    /// <summary>
    /// Name and unlocked count are set on the save before RoadMap opens, so the map reads them; the
    /// level number is then sent as the button's name, for example "2" for level 2.
    /// </summary>
    static void Career(int level, int unlocked)
    {
        Scenes.save.playerSettings.playerName = "Ann";
        Scenes.save.playerSettings.unlockedLevels = unlocked;
        Scenes.Open("RoadMap");
        Do(level.ToString(), "wait 0.1");
    }

    [Fact]
    public void SaveData_FirstLaunchWritesDefaults_AndALaterLaunchReadsTheSave()
    {
        // With no save in PlayerPrefs, opening MainMenu writes the defaults: BGM -12, SFX 4, one
        // unlocked level.
        Scenes.Open("MainMenu");
        Assert.Equal((-12f, 4f, 1), (Saved().bGMValue, Saved().sFXValue, Saved().unlockedLevels));

        Do("PlayerName=Ann", "Mute=true", "BGM=-20", "Cheat");
        string save = PlayerPrefs.GetString("playerSave");
        // Only the saved string survives the engine reset, so the checks below prove the menu
        // restores UI, mixer and progress from it; Mute on puts MasterVolume at -80 and Cheat
        // gives 11 levels.
        Engine.Reset();
        Scenes.Load();
        PlayerPrefs.SetString("playerSave", save);
        Scenes.Open("MainMenu");

        Assert.Equal("Ann", Find<TMP_InputField>("PlayerName").text);
        Assert.True(Find<Toggle>("Mute").isOn);
        Assert.Equal(-20f, Find<Slider>("BGM").value);
        Assert.Equal((-80f, -20f), (Mixer("MasterVolume"), Mixer("BGMVolume")));
        Assert.Equal(11, Scenes.save.playerSettings.unlockedLevels);
    }

    [Fact]
    public void SaveData_DefaultsKeepNameAndProgress_ResetWipesThemAndReopensTheMenu()
    {
        Scenes.Open("MainMenu");
        // Defaults resets mute and SFX (back to 4, both in the save and on the slider) but keeps
        // the name and the 11 unlocked levels that Cheat gave.
        Do("PlayerName=Ann", "Cheat", "Mute=true", "SFX=-3", "Defaults");
        Assert.Equal(("Ann", 11, false, 4f), (Saved().playerName, Saved().unlockedLevels, Saved().isMuted, Saved().sFXValue));
        Assert.Equal(4f, Find<Slider>("SFX").value);

        // Reset clears name and progress and reopens MainMenu, so the scene line is logged twice:
        // once for the first open and once after Reset.
        Do("Reset", "wait 0.1");
        Assert.Equal(("", 1), (Saved().playerName, Saved().unlockedLevels));
        Assert.Equal(2, Logged("[scene MainMenu]"));
        Assert.Equal("", Find<TMP_InputField>("PlayerName").text);
    }

    [Fact]
    public void Settings_EditsReachTheMixerAndTheSave_ButAnEmptyNameIsNotSaved()
    {
        Scenes.Open("MainMenu");
        // The empty name entered after "Ann" is not saved, so "Ann" stays. BGM and SFX values go
        // straight to their mixer parameters, and Mute switches MasterVolume between -80 and 0.
        Do("PlayerName=Ann", "PlayerName=", "Mute=true", "BGM=-20", "SFX=-5", "Cheat");

        Assert.Equal(("Ann", true, -20f, -5f, 11), (Saved().playerName, Saved().isMuted, Saved().bGMValue, Saved().sFXValue, Saved().unlockedLevels));
        Assert.Equal((-80f, -20f, -5f), (Mixer("MasterVolume"), Mixer("BGMVolume"), Mixer("SFXVolume")));
        Do("Mute=false");
        Assert.Equal(0f, Mixer("MasterVolume"));
    }

    [Fact]
    public void Navigation_OpensEachSceneFromItsButton_AndQuits()
    {
        // The quit is observed through the stub's quitting event, which Application.Quit raises.
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Open("MainMenu");

        Do("Tutorial");
        Assert.Equal("Tutorial", Scene());
        Do("Menu");
        Assert.Equal("MainMenu", Scene());
        Do("QuickGame");
        Assert.Equal("QuickGame", Scene());
        // Exit from a QuickGame lands on RoadMap; after Back, Exit ends the application.
        Do("wait 0.1", "Exit");
        Assert.Equal("RoadMap", Scene());
        Do("Back", "wait 0.1", "Exit");
        Assert.True(quit);
    }

    [Fact]
    public void RoadMap_LocksLevelsPastTheUnlockedCount_AndOpensTheChosenBout()
    {
        Scenes.Open("MainMenu");
        // With the default single unlocked level, button 1 can be pressed and button 2 cannot;
        // pressing 2 only logs that it cannot be pressed.
        Do("Career", "wait 0.1");
        Assert.True(Find<Button>("1").interactable);
        Assert.False(Find<Button>("2").interactable);

        Do("2");
        Assert.Equal(1, Logged("2 cannot be pressed"));
        Do("1");
        Assert.Equal(("Career", 1), (Scene(), Scenes.save.currentLevel));
    }

    /// <summary>
    /// The unlocked count selects a band: 10 shows chapter 1 with all three belt locks, 11 shows
    /// chapter 2 with locks 2 and 3, 25 shows chapter 3 with lock 3, and 31 shows chapter 3 with no
    /// lock.
    /// </summary>
    [Theory]
    [InlineData(10, "100", "111")]
    [InlineData(11, "010", "011")]
    [InlineData(25, "001", "001")]
    [InlineData(31, "001", "000")]
    public void RoadMap_ShowsTheChapterAndOpensTheBeltLocksOfTheBand(int unlocked, string chapters, string locks)
    {
        Scenes.save.playerSettings.unlockedLevels = unlocked;
        Scenes.Open("RoadMap");

        // Builds one character per index 1 to 3, '1' where the object with that suffix is shown;
        // for example "010" means only "Chapter 2" is active.
        string shown(string name) => string.Concat(Enumerable.Range(1, 3).Select(i => Shown(name + " " + i) ? "1" : "0"));
        Assert.Equal((chapters, locks), (shown("Chapter"), shown("Belt Lock")));
    }

    [Fact]
    public void Bout_WonTwoNilOnTime_ShowsTheWinPanel_AndNextUnlocksTheNextLevel()
    {
        // Level 1 hides the third Win marker. After round 1 the first marker is at full alpha and
        // the second at 0.2; two wins on time show the win panel with the player's name. Next then
        // unlocks level 2 and resets the round counters to round 1 with no wins.
        Career(1, 1);
        Assert.Equal("Round 1", Find<TMP_Text>("Round Info").text);
        Assert.False(Find<Image>("Win 3").enabled);

        Do("Continue");
        WinOnTime();
        Assert.Equal("Round 2", Find<TMP_Text>("Round Info").text);
        Assert.Equal((1f, 0.2f), (Find<Image>("Win 1").color.a, Find<Image>("Win 2").color.a));
        WinOnTime();

        Assert.True(Shown("You Win"));
        Assert.False(Shown("You Lose"));
        Assert.Equal("Ann\nWins The Match ", Find<TMP_Text>("Winner").text);
        Do("Next", "wait 0.1");
        Assert.Equal(("RoadMap", 2), (Scene(), Saved().unlockedLevels));
        Assert.Equal((1, 0, 0), (Scenes.levels.roundNumber, Scenes.levels.roundWinPlayer, Scenes.levels.roundWinOpponent));
    }

    [Fact]
    public void Bout_ThirdRoundEndsTheMatch_AndAnOlderLevelWonUnlocksNothing()
    {
        // At level 2 with 3 unlocked, a 1-1 score leads to a third round whose KO ends the match;
        // since level 2 is below the unlocked count, the count stays at 3.
        Career(2, 3);
        KO("Player");
        KO("Enemy");
        Assert.Equal("Round 3", Find<TMP_Text>("Round Info").text);

        KO("Player");
        Do("wait 0.1");
        Assert.Equal(("RoadMap", 3), (Scene(), Scenes.save.playerSettings.unlockedLevels));
    }

    [Fact]
    public void Bout_BossIsBestOfFive_AndItsWinShowsTheBelt()
    {
        // Level 20 shows the third Win marker and needs three wins. The boss win shows the "Belt
        // 2" sprite, hides the HUD, and Next raises the unlocked count to 21.
        Career(20, 20);
        Assert.True(Find<Image>("Win 3").enabled);

        KO("Player");
        KO("Player");
        Assert.Equal("Round 3", Find<TMP_Text>("Round Info").text);
        KO("Player");

        Assert.True(Shown("Boss Won"));
        Assert.Equal("Belt 2", Find<Image>("Belt").sprite.name);
        Assert.False(Shown("HUD"));
        Do("Next", "wait 0.1");
        Assert.Equal(21, Saved().unlockedLevels);
    }

    [Fact]
    public void Bout_LostShowsTheLosePanel_QuickGameEndsAtTheMenu_ExitResetsTheBout()
    {
        // Two enemy KOs lose a level-1 bout. In QuickGame, Exit after one round returns to RoadMap
        // with the player's round wins cleared, while a QuickGame won two-nil ends at MainMenu
        // instead of the map.
        Career(1, 1);
        KO("Enemy");
        KO("Enemy");
        Assert.True(Shown("You Lose"));
        Assert.False(Shown("You Win"));
        Do("Map");
        Assert.Equal("RoadMap", Scene());

        Scenes.Open("QuickGame");
        KO("Player");
        Do("Exit", "wait 0.1");
        Assert.Equal(("RoadMap", 0), (Scene(), Scenes.levels.roundWinPlayer));

        Scenes.Open("QuickGame");
        KO("Player");
        KO("Player");
        Do("Next", "wait 0.1");
        Assert.Equal("MainMenu", Scene());
    }

    [Fact]
    public void Countdown_HoldsTheFightThroughTheIntro_ThenATieOnTimeGoesToTheOpponent_AndTheCountdownEnds()
    {
        Career(1, 1);
        // 2.5 seconds after Continue both fighters are still disabled under Get Ready. Two seconds
        // later the player is enabled and the countdown shows 0 minutes and 29 seconds; 30 more
        // seconds run the clock out with health level, and the round goes to the opponent, named
        // Fighter 1.
        Do("Continue", "wait 2.5");
        Assert.False(Find<PlayerMovement>("Player").enabled);
        Assert.False(Find<AIController>("Opponent").enabled);
        Assert.True(Shown("Get Ready"));

        Do("wait 2");
        Assert.True(Find<PlayerMovement>("Player").enabled);
        Assert.Matches("^0 .* 29$", Find<TMP_Text>("Countdown").text);

        Do("wait 30");
        Assert.True(Shown("Time Up"));
        Assert.Equal("Fighter 1\nWins Round 1", Find<TMP_Text>("Winner").text);
        Assert.Equal((0, 1), (Scenes.levels.roundWinPlayer, Scenes.levels.roundWinOpponent));

        // The text is cleared and a second passes, so an empty result shows the countdown stopped
        // writing once time was up.
        Find<TMP_Text>("Countdown").text = "";
        Do("wait 1");
        Assert.Equal("", Find<TMP_Text>("Countdown").text);
    }

    [Fact]
    public void Countdown_BorrowsAMinute()
    {
        Career(1, 1);
        // Starting from 1:00, 4.5 seconds after Continue the text ends in 59, so a zero second
        // value borrows from the minute.
        Scenes.Set(Find<TimeManager>("TimeManager"), ("minute", 1), ("second", 0));
        Do("Continue", "wait 4.5");
        Assert.Matches("^0 .* 59$", Find<TMP_Text>("Countdown").text);
    }

    [Fact]
    public void Tutorial_RunsTheLessonsInOrder_ThenOffersARestart()
    {
        // Buttons cannot be pressed until Continue starts a lesson. In the first lesson Kick is
        // hidden and step 2 reads Cross; Jab marks step 1 by its "Done" sprite. Finishing the
        // combo and waiting 2.1 seconds moves on to Jab Kick, whose completion shows Restart and
        // logs the closing line.
        Scenes.Open("Tutorial");
        Assert.Equal("Learn Punches", Find<TMP_Text>("Instruction").text);
        Do("Jab");
        Assert.Equal(1, Logged("Jab cannot be pressed"));

        Do("Continue");
        Assert.False(Shown("Kick"));
        Assert.Equal("Cross", Find<TutorialCombo>("Step 2").GetComponentInChildren<TMP_Text>().text);
        Do("Jab");
        Assert.Equal(("Done", "To do"), (Find<Image>("Step 1").sprite.name, Find<Image>("Step 2").sprite.name));
        Do("Cross", "wait 2.1");
        Assert.Equal("Learn Jab Kick", Find<TMP_Text>("Instruction").text);

        Do("Continue");
        Assert.True(Shown("Kick"));
        Assert.False(Shown("Restart"));
        Do("Jab Kick", "wait 2.1");
        Assert.True(Shown("Restart"));
        Assert.Equal(1, Logged("All tutorials finished..."));
    }

    [Fact]
    public void Tutorial_CountsAComboOnlyWhenItsButtonsLandInOneFrame_AndIgnoresOtherWords()
    {
        Scenes.Open("Tutorial");
        // This line reaches the second lesson. Separate Jab, Kick and Cross lines, plus an unknown
        // word sent straight to the listener, leave step 1 undone, and Debug still reads Cross;
        // only the single line "Jab Kick" completes it.
        Do("Continue", "Jab", "Cross", "wait 2.1", "Continue");

        Do("Jab", "Kick", "Cross");
        Find<UIInputEventListener>("UIInputEventListener").OnEventInvoked("Uppercut");
        Assert.Equal("To do", Find<Image>("Step 1").sprite.name);
        Assert.Equal("Cross", Find<TMP_Text>("Debug").text);
        Do("Jab Kick");
        Assert.Equal("Done", Find<Image>("Step 1").sprite.name);
    }

    [Fact]
    public void OpponentLook_NeverRepeatsATextureInARow_AndUsesEachOncePerCycle()
    {
        Scenes.Open("TestTexture");
        List<Texture> bodies = new List<Texture>(), dresses = new List<Texture>();
        // Nine clicks record the body and dress textures chosen on each click; the first three
        // picks must all differ.
        for (int click = 0; click < 9; click++)
        {
            Do("click");
            bodies.Add(Scenes.bodyMaterial.mainTexture);
            dresses.Add(Scenes.dressMaterial.mainTexture);
        }

        foreach (List<Texture> picks in new[] { bodies, dresses })
        {
            Assert.Equal(3, picks.Take(3).Distinct().Count());
            // Skip(1).Zip(picks) pairs pick i+1 with pick i, so each pick is compared with the one
            // just before it.
            Assert.All(picks.Skip(1).Zip(picks), pair => Assert.NotSame(pair.First, pair.Second));
        }

        // With one body texture left, two more clicks must still land on it, so the no-repeat rule
        // gives way when there is no other choice.
        Scenes.textures.bodyTextures = Scenes.textures.bodyTextures.Take(1).ToList();
        Do("click", "click");
        Assert.Same(Scenes.textures.bodyTextures[0], Scenes.bodyMaterial.mainTexture);
    }

    [Fact]
    public void RagDoll_BonesFollowTheAnimationUntilDefeated()
    {
        // Before defeat the Head bone is a kinematic trigger. Defeated makes it a non-kinematic,
        // non-trigger collider, disables the player's Animator and turns the player's capsule into
        // a trigger.
        Scenes.Open("Career");
        SphereCollider head = Find<SphereCollider>("Head");
        Assert.True(head.isTrigger && head.GetComponent<Rigidbody>().isKinematic);

        Find<RagDoll>("Player").Defeated();
        Assert.False(head.isTrigger || head.GetComponent<Rigidbody>().isKinematic);
        Assert.False(Find<Animator>("Player").enabled);
        Assert.True(Find<CapsuleCollider>("Player").isTrigger);
    }

    [Fact]
    public void PlayGames_SignsInOnce_AndShowsAchievementsAndLeaderboard()
    {
        Scenes.Open("MainMenu");
        // A second SignIn must not log the success again; achievements and leaderboard each log
        // one line.
        Do("SignIn", "SignIn", "Achievements", "Leaderboard");

        Assert.Equal(1, Logged("You've successfully logged in"));
        Assert.Equal(1, Logged("Play Games: achievements opened"));
        Assert.Equal(1, Logged("Play Games: leaderboard opened"));
    }

    [Fact]
    public void Sound_OneMusicObjectOutlivesSceneLoads_AndAnAttackPlaysTheStrike()
    {
        Scenes.Open("MainMenu");
        // After going to Career and back, exactly one root object is named Music, and the screen
        // is set never to sleep. AttackState(1) sets the static isAtacking flag and starts Strike;
        // AttackState(0) clears the flag.
        Do("Career", "Back", "wait 0.1");
        Assert.Single(SceneManager.GetActiveScene().GetRootGameObjects(), o => o.name == "Music");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

        Scenes.Open("Career");
        Find<SoundHandler>("Player").AttackState(1);
        Assert.True(SoundHandler.isAtacking && Find<AudioSource>("Strike").isPlaying);
        Find<SoundHandler>("Player").AttackState(0);
        Assert.False(SoundHandler.isAtacking);
    }

    [Fact]
    public void HitEffects_FadeTheLight_VaryThePitch_AndRotate()
    {
        // The effects are built directly, outside any scene. After Engine.Run(1), the fading light
        // with default settings is gone from its object's components, so GetComponent gives null,
        // while the one with killAfterLife false remains. The pitch lands between 0.9 and 1.1, and
        // a rotateVector y of 90 gives a y angle of 90 within 0.5.
        GameObject effect = new GameObject("Effect");
        effect.AddComponent<Light>().intensity = 2;
        effect.AddComponent<ETFXLightFade>();
        AudioSource audio = effect.AddComponent<AudioSource>();
        effect.AddComponent<ETFXPitchRandomizer>();
        effect.AddComponent<ETFXRotation>().rotateVector = new Vector3(0, 90, 0);
        GameObject kept = new GameObject("Kept light");
        kept.AddComponent<Light>();
        kept.AddComponent<ETFXLightFade>().killAfterLife = false;

        Engine.Run(1);
        Assert.Null(effect.GetComponent<Light>());
        Assert.NotNull(kept.GetComponent<Light>());
        Assert.InRange(audio.pitch, 0.9f, 1.1f);
        Assert.Equal(90, effect.transform.eulerAngles.y, 0.5f);
    }
}
