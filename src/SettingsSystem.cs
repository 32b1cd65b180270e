/*
 * Binds the settings screen to the saved PlayerSettings. Start loads the save and pushes its
 * values into the input field, toggle, sliders and audio mixer. Each UI callback then writes one
 * value, applies it to the mixer and saves at once. The reset buttons rewrite the save through
 * SavingSystem and reload the controls from it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SettingsSystem : MonoBehaviour
{
    [SerializeField] private SavingSystem savingSystem;

    [SerializeField] private TMP_InputField playerName;

    [SerializeField] private Toggle muteVolume;

    [SerializeField] private Slider bGMVolume;
    [SerializeField] private Slider sFXVolume;

    [SerializeField] private AudioMixer audioMixer;
    [SerializeField] private AudioMixerSnapshot[] mixerSnapshots;

    PlayerSettings tempSettings;

    private void Start()
    {
        if (savingSystem == null)
        {
            savingSystem = FindObjectOfType<SavingSystem>();
        }

        savingSystem.Load_SaveData();
        // PlayerSettings is a reference type, so tempSettings is the same object that
        // Save_SaveData serializes, and changes made through it are what get written.
        tempSettings = savingSystem.playerSettings;

        Load_SavedSettings();
    }

    public void PlayerNameChanged()
    {
        // An empty name is ignored, so clearing the field never overwrites the stored name.
        if (playerName.text != "")
        {
            tempSettings.playerName = playerName.text;
            savingSystem.Save_SaveData();
        }
    }

    public void isVolumeMuted()
    {
        tempSettings.isMuted = muteVolume.isOn;

        if (tempSettings.isMuted)
        {
            // Setting the exposed MasterVolume parameter to -80 silences the mixer, and 0 restores
            // it. Mute sits on top of the BGM and SFX levels, which stay as they are.
            audioMixer.SetFloat("MasterVolume", -80);
        }
        else
        {
            audioMixer.SetFloat("MasterVolume", 0);
        }

        savingSystem.Save_SaveData();
    }

    public void BGMChanged()
    {
        tempSettings.bGMValue = bGMVolume.value;
        audioMixer.SetFloat("BGMVolume", tempSettings.bGMValue);

        savingSystem.Save_SaveData();
    }

    public void SFXChanged()
    {
        tempSettings.sFXValue = sFXVolume.value;
        audioMixer.SetFloat("SFXVolume", tempSettings.sFXValue);

        savingSystem.Save_SaveData();
    }

    public void Load_SavedSettings()
    {
        playerName.text = tempSettings.playerName;
        muteVolume.isOn = tempSettings.isMuted;
        bGMVolume.value = tempSettings.bGMValue;
        sFXVolume.value = tempSettings.sFXValue;

        if (tempSettings.isMuted)
        {
            audioMixer.SetFloat("MasterVolume", -80);
        }
        else
        {
            audioMixer.SetFloat("MasterVolume", 0);
        }

        audioMixer.SetFloat("BGMVolume", tempSettings.bGMValue);
        audioMixer.SetFloat("SFXVolume", tempSettings.sFXValue);
    }

    public void Default_ResetSettings()
    {
        savingSystem.Default_SaveData();
        Load_SavedSettings();
    }

    public void Reset_ResetSettings()
    {
        savingSystem.Reset_SaveData();
        Load_SavedSettings();

        SceneManager.LoadScene("MainMenu");
    }

    public void Level_Cheat(int add)
    {
        // Adds to the unlocked count with no upper limit and saves it at once.
        savingSystem.playerSettings.unlockedLevels += add;
        savingSystem.Save_SaveData();
    }
}
