/*
 * ScriptableObject asset holding the AI level entries, the currently selected entry, the round
 * number, and player and opponent round-win counts.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Level Controller", menuName = "ScriptableObjects/Level Controller", order = 5)]
public class AILevelController : ScriptableObject
{
    public List<AILevelData> aILevelDatas;
    public AILevelData CurrentAI;

    public int roundNumber;
    public int roundWinPlayer;
    public int roundWinOpponent;
}
