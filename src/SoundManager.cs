/*
 * Keeps the first SoundManager alive across scene loads and destroys any later copy in its own
 * Awake, so only one remains; each Awake also stops the screen from sleeping.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager sharedInstance;

    private void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (sharedInstance == null)
        {
            sharedInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (sharedInstance != this)
        {
            DestroyImmediate(gameObject);
        }
    }
}
