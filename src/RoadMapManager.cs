/*
 * Builds the level-select map from saved progress. Start labels each level button with its
 * GameObject name and disables every button at or past the unlocked count. It then shows one
 * chapter and its belt locks according to the unlocked count read from the SavingSystem asset.
 * LevelSelected writes the chosen level into that asset before loading the match scene.
 */
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RoadMapManager : MonoBehaviour
{
    [Header("")]
    [Header("Color Changes")]
    [SerializeField] private Color ifInteractable;
    [SerializeField] private Color ifNotInteractable;

    [SerializeField] private List<TMP_Text> levelText = new List<TMP_Text>();

    [Header("")]
    [Header("Chapters")]
    [SerializeField] private List<GameObject> chapters;

    [Header("")]
    [Header("Saving Object")]
    [SerializeField] private SavingSystem savingSystem;

    [Header("")]
    [Header("Lists")]
    [SerializeField] private List<Button> levelButton;
    [SerializeField] private List<GameObject> beltLocks;

    private void Start()
    {
        foreach (Button levelButtons in levelButton)
        {
            TMP_Text button_Text = levelButtons.GetComponentInChildren<TMP_Text>();
            button_Text.text = levelButtons.name;
            button_Text.color = ifInteractable;
            // Texts are appended in button order, so levelText[i] matches levelButton[i] only
            // while the serialized list starts empty.
            levelText.Add(button_Text);
        }

        // Indices are zero-based: with unlockedLevels 3, buttons 0 to 2 stay usable, and button 3
        // onward is disabled and recoloured.
        for (int i = savingSystem.playerSettings.unlockedLevels; i < levelButton.Count; i++)
        {
            levelButton[i].interactable = false;
            levelText[i].color = ifNotInteractable;
        }

        foreach (GameObject chapter in chapters)
        {
            chapter.SetActive(false);
        }

        if (savingSystem.playerSettings.unlockedLevels > 10)
        {
            // Counts 11 to 20 show chapter 1 with only the first belt lock hidden. Counts 21 to 30
            // show chapter 2 with two locks hidden. Above 30 keeps chapter 2 and hides all three.
            // For example, 15 lands in the first branch.
            if (savingSystem.playerSettings.unlockedLevels > 10 && savingSystem.playerSettings.unlockedLevels <= 20)
            {
                beltLocks[0].SetActive(false);
                beltLocks[1].SetActive(true);
                beltLocks[2].SetActive(true);

                chapters[1].SetActive(true);
            }
            else if (savingSystem.playerSettings.unlockedLevels > 20 && savingSystem.playerSettings.unlockedLevels <= 30)
            {
                beltLocks[0].SetActive(false);
                beltLocks[1].SetActive(false);
                beltLocks[2].SetActive(true);

                chapters[2].SetActive(true);
            }
            else if (savingSystem.playerSettings.unlockedLevels > 30)
            {
                beltLocks[0].SetActive(false);
                beltLocks[1].SetActive(false);
                beltLocks[2].SetActive(false);

                chapters[2].SetActive(true);
            }
            else
            {
                beltLocks[0].SetActive(true);
                beltLocks[1].SetActive(true);
                beltLocks[2].SetActive(true);

                chapters[0].SetActive(true);
            }
        }
        else
        {
            chapters[0].SetActive(true);
        }

        // Defaults the level to play to the highest unlocked one until a button calls
        // LevelSelected.
        savingSystem.currentLevel = savingSystem.playerSettings.unlockedLevels;
    }

    public void LevelSelected(int level)
    {
        savingSystem.currentLevel = level;

        SceneManager.LoadScene("Career");
    }

    public void Back()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
