/*
 * ScriptableObject asset describing one opponent: its name, damage and health values, a hair
 * prefab, body and hair materials, and an AILevel value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Enemy Data", menuName = "ScriptableObjects/Enemy Data", order = 4)]
public class AILevelData : ScriptableObject
{
    public string characterName;
    public float characterDamage;
    public float characterHealth;

    public GameObject characterHair;
    public Material characterMaterial;
    public Material characterHairMaterial;

    public AILevel aILevel;
}
