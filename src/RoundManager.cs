/*
 * Runs the round and match flow of a fight scene. Start reads the AI level to pick best of 3 or
 * best of 5, redraws the round-win pips from counts kept on the AI level controller, and starts
 * the countdown for any round after the first. When a fighter wins, WeHaveAWinner halts both sides
 * and shows a panel. Five seconds later it either reloads the scene for the next round or ends the
 * match, unlocking the next career level or showing the boss belt. NextRound reloads the scene,
 * and Start reads the round number and win counts back from LevelManager.
 */
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoundManager : MonoBehaviour
{
    public LevelManager levelManager;

    public RoundWinIndicator playerWinIndicator;
    public RoundWinIndicator opponentWinIndicator;

    public Image playerHealth;
    public Image opponentHealth;

    public GameObject normalMatchWinState;
    public GameObject youWinPanal;
    public GameObject youLosePanal;

    AILevelController aILevelController;
    TimeManager timeManager;

    /// <summary>
    /// 3 for Normal AI and 5 for Boss, set in CaseOne; WeHaveAWinner compares the round number and
    /// win counts against it.
    /// </summary>
    private int bestOf;
    private string winningPlayer;

    [SerializeField] private GameObject bossWon;
    [SerializeField] private List<GameObject> whenBossWon;
    [SerializeField] private PlayerMovement playerMovement;
    [SerializeField] private AIController aIController;
    [SerializeField] private GameObject winnerPanal;
    [SerializeField] private GameObject winnerPanalTime;
    [SerializeField] private TMP_Text winnerText;
    [SerializeField] private TMP_Text roundInfo;

    [SerializeField] private Color alphaValueTrans;
    [SerializeField] private Color alphaValueOpaque;

    [SerializeField] private SceneController sceneController;

    bool roundWon;
    [SerializeField] private Image beltImage;
    [SerializeField] private List<Sprite> belts;

    public void OnContnue()
    {
        // The coroutine runs on the TimeManager's object, so it stops if that object is disabled
        // or destroyed, not this one.
        timeManager.StartCoroutine(timeManager.CountDownTimer(levelManager.round));
    }

    private void Start()
    {
        winnerPanal.SetActive(false);
        winnerPanalTime.SetActive(false);
        roundWon = false;

        aILevelController = levelManager.levelController;
        playerMovement = FindObjectOfType<PlayerMovement>();
        aIController = FindObjectOfType<AIController>();
        timeManager = FindObjectOfType<TimeManager>();

        // Round 1 starts no countdown here; it waits until OnContnue is called.
        if (levelManager.round != 1)
        {
            timeManager.StartCoroutine(timeManager.CountDownTimer(levelManager.round));
        }

        CaseOne();

        roundInfo.text = "Round " + levelManager.round;
    }

    private void CaseOne()
    {
        switch (levelManager.levelData.aILevel)
        {
            case AILevel.Normal:

                // Normal matches need at most three rounds and two wins, so the third pip on each
                // side is hidden.
                playerWinIndicator.Round3.enabled      = false;
                opponentWinIndicator.Round3.enabled    = false;

                bestOf = 3;

                break;
            case AILevel.Boss:

                playerWinIndicator.Round3.enabled      = true;
                opponentWinIndicator.Round3.enabled    = true;

                bestOf = 5;

                break;
        }

        // Pips are drawn from counts stored on the controller, so wins from earlier rounds still
        // show after each scene reload.
        IconsHandler(playerWinIndicator, aILevelController.roundWinPlayer);
        IconsHandler(opponentWinIndicator, aILevelController.roundWinOpponent);
    }

    /// <summary>
    /// winner and winMode must match the exact strings used here. winningPlayer is set to the
    /// player name when winner is "Player" and to the character name when it is "Enemy", and the
    /// match-end methods compare it with playerName.
    /// </summary>
    public void WeHaveAWinner(string winner, Animator winnerAnimator, string winMode)
    {
        playerMovement.enabled = false;
        aIController.AIStoppped();

        // A winner string other than these two leaves winningPlayer as it was, and an unknown
        // winMode shows neither result panel.
        if (winner == "Player")
        {
            winningPlayer = levelManager.playerName;
        }
        else if(winner == "Enemy")
        {
            winningPlayer = levelManager.levelData.characterName;
        }

        if (winMode == "Time")
        {
            winnerPanalTime.SetActive(true);
        }
        else if(winMode == "KO")
        {
            winnerPanal.SetActive(true);
        }       

        // The last scheduled round always ends the match: with bestOf 3 that is round 3 and
        // MatchEnd, and with bestOf 5 it is round 5 and BossMatchEnd.
        if (levelManager.round == bestOf)
        {
            winnerText.text = winningPlayer + "\nWins The Match ";

            winnerAnimator.SetTrigger("Match");

            if (bestOf == 3)
            {
                // Invoke finds the method by its string name, so renaming MatchEnd,
                // NormalMatchEnd, BossMatchEnd or NextRound silently stops these calls.
                Invoke("MatchEnd", 5f);
            }
            else if (bestOf == 5)
            {
                Invoke("BossMatchEnd", 5f);
            }
        }
        else if(levelManager.round < bestOf)
        {
            if (bestOf == 3)
            {
                // An early majority ends the match before the last round. In best of 3, a side
                // with 2 wins after round 2 goes to NormalMatchEnd rather than MatchEnd. The
                // counts are read as they stand on the controller when this is called.
                if (aILevelController.roundWinOpponent == 2 || aILevelController.roundWinPlayer == 2)
                {
                    winnerText.text = winningPlayer + "\nWins The Match ";

                    winnerAnimator.SetTrigger("Match");

                    Invoke("NormalMatchEnd", 5f);
                    return;
                }
            }
            else if (bestOf == 5)
            {
                if (aILevelController.roundWinOpponent == 3 || aILevelController.roundWinPlayer == 3)
                {
                    winnerText.text = winningPlayer + "\nWins The Match ";

                    winnerAnimator.SetTrigger("Match");

                    Invoke("BossMatchEnd", 5f);
                    return;
                }
            }

            // With no majority yet, the round result is shown and the scene is reloaded for the
            // next round after five seconds.
            winnerText.text = winningPlayer + "\nWins Round " + levelManager.round;

            Invoke("NextRound", 5f);
        }
    }

    private void NextRound()
    {
        // Stops a second call from advancing the round twice before the scene change takes effect.
        if (roundWon) return;

        levelManager.round++;
        levelManager.levelController.roundNumber = levelManager.round;
        roundWon = true;

        // The scene for the mode being played is reloaded; a mode other than these two advances
        // the round but loads nothing.
        switch (levelManager.gameMode)
        {
            case GameMode.QuickGame:

                sceneController.LoadScene_Name("QuickGame");

                break;
            case GameMode.Career:

                sceneController.LoadScene_Name("Career");

                break;
        }
        
    }

    public void NormalMatchEnd()
    {
        // Only shows the win or lose panel, by comparing winningPlayer with the player name; it
        // loads no scene and changes no saved progress.
        normalMatchWinState.SetActive(true);

        if (winningPlayer == levelManager.playerName)
        {
            youWinPanal.SetActive(true);
            youLosePanal.SetActive(false);
        }
        else
        {
            youWinPanal.SetActive(false);
            youLosePanal.SetActive(true);
        }
    }

    public void MatchEnd()
    {
        // Clears the round and win counters so the next match begins at round 1 with empty pips.
        levelManager.levelController.roundNumber = 1;
        levelManager.levelController.roundWinOpponent = 0;
        levelManager.levelController.roundWinPlayer = 0;

        switch (levelManager.gameMode)
        {
            case GameMode.QuickGame:

                sceneController.LoadScene_Name("MainMenu");

                break;
            case GameMode.Career:

                if (winningPlayer == levelManager.playerName)
                {
                    // Progress only advances when the won level is the highest unlocked one and
                    // lies within the AI level list. With unlockedLevels 5, beating level 5
                    // unlocks 6, while replaying level 3 changes nothing.
                    if (levelManager.savingSystem.playerSettings.unlockedLevels == levelManager.savingSystem.currentLevel
                        && levelManager.savingSystem.currentLevel <= levelManager.levelController.aILevelDatas.Count)
                    {
                        levelManager.savingSystem.playerSettings.unlockedLevels++;
                        levelManager.savingSystem.Save_SaveData();
                    }
                }

                sceneController.LoadScene_Name("RoadMap");
                break;
        }
    }

    public void BossMatchEnd()
    {
        // Unlike MatchEnd, this leaves the round counters and unlockedLevels untouched.
        switch (levelManager.gameMode)
        {
            case GameMode.QuickGame:

                NormalMatchEnd();

                break;
            case GameMode.Career:

                if (winningPlayer == levelManager.playerName)
                {
                    bossWon.SetActive(true);

                    // The belt sprite is chosen by the level just played, and each belt accepts
                    // either of two neighbouring numbers: 10 or 11 gives belts[0], 20 or 21 gives
                    // belts[1], and 30 or 31 gives belts[2]. Any other level keeps the current
                    // sprite.
                    if (levelManager.savingSystem.currentLevel == 11 || levelManager.savingSystem.currentLevel == 10)
                    {
                        beltImage.sprite = belts[0];
                    } 

                    if (levelManager.savingSystem.currentLevel == 21 || levelManager.savingSystem.currentLevel == 20)
                    {
                        beltImage.sprite = belts[1];
                    } 

                    if (levelManager.savingSystem.currentLevel == 31 || levelManager.savingSystem.currentLevel == 30)
                    {
                        beltImage.sprite = belts[2];
                    }

                    foreach (GameObject content in whenBossWon)
                    {
                        content.SetActive(false);
                    }
                }
                else
                {
                    NormalMatchEnd();
                }

                break;
        }
        
    }

    public void MatchExit()
    {
        // Resets the same counters as MatchEnd and returns to the road map whatever the game mode;
        // SceneController.BackToMainMenu leads here.
        levelManager.levelController.roundNumber = 1;
        levelManager.levelController.roundWinOpponent = 0;
        levelManager.levelController.roundWinPlayer = 0;

        sceneController.LoadScene_Name("RoadMap");
    }

    private void CaseTwo()
    {

    }

    private void IconsHandler(RoundWinIndicator roundWin, int WonRounds)
    {
        // Fills pips from left to right, so 2 wins makes Round1 and Round2 opaque and Round3
        // transparent. A count outside 0 to 3 leaves the colours unchanged.
        switch (WonRounds)
        {
            case 0:
                roundWin.Round1.color = alphaValueTrans;
                roundWin.Round2.color = alphaValueTrans;
                roundWin.Round3.color = alphaValueTrans;
                break;

            case 1:
                roundWin.Round1.color = alphaValueOpaque;
                roundWin.Round2.color = alphaValueTrans;
                roundWin.Round3.color = alphaValueTrans;
                break;

            case 2:
                roundWin.Round1.color = alphaValueOpaque;
                roundWin.Round2.color = alphaValueOpaque;
                roundWin.Round3.color = alphaValueTrans;
                break;

            case 3:
                roundWin.Round1.color = alphaValueOpaque;
                roundWin.Round2.color = alphaValueOpaque;
                roundWin.Round3.color = alphaValueOpaque;
                break;
        }
    }
}

/// <summary>
/// Three pip images per fighter; CaseOne shows Round3 only in boss matches.
/// </summary>
[System.Serializable]
public class RoundWinIndicator
{
    public Image Round1;
    public Image Round2;
    public Image Round3;
}
