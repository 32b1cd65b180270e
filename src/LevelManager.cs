using UnityEngine;

/// <summary>
/// Sets up a fight scene: the round carried over on levelController across reloads, the saved
/// player name and, in Career, the opponent of the level chosen on the map.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public SavingSystem savingSystem;
    public AILevelController levelController;
    public AILevelData levelData;
    public GameMode gameMode;
    public string playerName;
    public int round;

    private void Awake()
    {
        round = levelController.roundNumber;
        playerName = savingSystem.playerSettings.playerName;

        // currentLevel counts from 1; a QuickGame keeps the opponent its scene sets.
        if (gameMode == GameMode.Career)
        {
            levelData = levelController.aILevelDatas[savingSystem.currentLevel - 1];
        }
    }

    /// <summary>
    /// Holds the fight while the intro plays: true stops both fighters, false lets them go.
    /// </summary>
    public void CountDownStart(bool value)
    {
        FindObjectOfType<PlayerMovement>().enabled = !value;
        FindObjectOfType<AIController>().enabled = !value;
    }
}
