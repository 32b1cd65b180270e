/*
 * Keeps the player's settings in a ScriptableObject and persists them as an XML string in
 * PlayerPrefs, under the key held in playerSave. Load_SaveData reads and deserializes that string,
 * or builds and writes defaults when nothing is stored. The other methods change fields on
 * playerSettings and write the whole object back.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[CreateAssetMenu(fileName = "SaveData", menuName = "ScriptableObjects/SaveFile", order = 3)]
public class SavingSystem : ScriptableObject
{
    [Header("Player Settings")]
    public PlayerSettings playerSettings;

    [Header("Save Name")]
    public string playerSave;

    [Header("Current Playing Level")]
    public int currentLevel;

    public void Load_SaveData()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(PlayerSettings));
        string dataSave = PlayerPrefs.GetString(playerSave);

        // PlayerPrefs.GetString returns an empty string for a missing key, so this branch handles
        // the first run for this save key.
        if (dataSave.Length == 0)
        {
            playerSettings = new PlayerSettings();
            
            Default_SaveData();

            playerSettings.playerName = "";

            return;
        }
        else
        {
            using (StringReader reader = new StringReader(dataSave))
            {
                playerSettings = serializer.Deserialize(reader) as PlayerSettings;
            }
        }
    }

    public void Save_SaveData()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(PlayerSettings));

        using (StringWriter writer = new StringWriter())
        {
            serializer.Serialize(writer, playerSettings);

            PlayerPrefs.SetString(playerSave, writer.ToString());
            Debug.Log(writer.ToString());
        }
    }

    public void Default_SaveData()
    {
        playerSettings.isMuted = false;
        playerSettings.sFXValue = 4f;
        playerSettings.bGMValue = -12f;

        Save_SaveData();
    }

    public void Reset_SaveData()
    {
        playerSettings.playerName = "";
        playerSettings.isMuted = false;
        playerSettings.sFXValue = 4f;
        playerSettings.bGMValue = -12f;
        // Unlike Default_SaveData, this also clears the name and relocks progress to the first
        // level.
        playerSettings.unlockedLevels = 1;

        Save_SaveData();
    }
}
