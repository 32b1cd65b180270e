/*
 * Returns textures picked at random from the body and dress lists, skipping any texture already
 * handed out until the whole list has been used. Body and dress picks keep separate histories
 * stored on the asset instance, so the no-repeat cycle runs across every call made on that same
 * asset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "AI Textures", menuName = "ScriptableObjects/Texture Collections", order = 2)]
public class AITextureCollection : ScriptableObject
{
    public List<Texture> bodyTextures;

    public List<Texture> dressTextures;

    /// <summary>
    /// Textures returned since the last reset; a new pick is rerolled while it matches any entry
    /// here.
    /// </summary>
    List<Texture> assignedBodyTextures = new List<Texture>();

    List<Texture> assignedDressTextures = new List<Texture>();

    Texture currentBodyTexture;

    Texture currentDressTexture;

    bool isRepeated;

    public Texture AssignRandamBodyTexture()
    {
        bool isRepeatFound = false;

        currentBodyTexture = bodyTextures[Random.Range(0, bodyTextures.Count)];

        // After each reroll the foreach starts again, so the new pick is checked against the whole
        // history. The single-texture check keeps the loop from running forever when there is only
        // one choice.
        do
        {
            foreach (Texture bodyTexture in assignedBodyTextures)
            {
                if (bodyTexture == currentBodyTexture && bodyTextures.Count != 1)
                {
                    currentBodyTexture = bodyTextures[Random.Range(0, bodyTextures.Count)];
                    isRepeatFound = true;
                    break;
                }
            }
            if (isRepeatFound)
            {
                isRepeatFound = false;
                continue;
            }
            break;
        } while (true);
        
        assignedBodyTextures.Add(currentBodyTexture);
        // Once every texture has been handed out, the history restarts with just the latest pick,
        // so the next call cannot return it. Example with A, B, C: A, B and C fill the history, it
        // resets to [C], and the next pick is A or B.
        if (bodyTextures.Count == assignedBodyTextures.Count)
        {
            assignedBodyTextures.Clear();
            assignedBodyTextures.Add(currentBodyTexture);
        }
        return currentBodyTexture;
    }

    /// <summary>
    /// Uses the same no-repeat scheme as the body method, with its own history.
    /// </summary>
    public Texture AssignRandamDressTexture()
    {
        bool isRepeatFound = false;
        currentDressTexture = dressTextures[Random.Range(0, dressTextures.Count)];
        do
        {
            foreach (Texture dressTexture in assignedDressTextures)
            {
                if (dressTexture == currentDressTexture && dressTextures.Count != 1)
                {
                    currentDressTexture = dressTextures[Random.Range(0, dressTextures.Count)];
                    isRepeatFound = true;
                    break;
                }
            }
            if (isRepeatFound)
            {
                isRepeatFound = false;
                continue;
            }
            break;
        } while (true);

        assignedDressTextures.Add(currentDressTexture);
        if (dressTextures.Count == assignedDressTextures.Count)
        {
            assignedDressTextures.Clear();
            assignedDressTextures.Add(currentDressTexture);
        }
        return currentDressTexture;
    }
}
