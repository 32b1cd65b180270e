/*
 * Runs a step-by-step input tutorial. Awake builds a flag for each known input word and starts the
 * first step. AdvanceTutorial loads the next step and shows its instruction panel, and
 * ContinueButton then shows that step's combo checklist and hides its buttons. UIInput raises a
 * word's flag, CheckCombo marks any combo whose words are all raised, and LateUpdate clears every
 * flag at the end of the frame. When all of a step's combos are done, the next step follows after
 * two seconds, and after the last step the restart button appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TutorialManager : MonoBehaviour
{
    [SerializeField] 
    private GameObject ingameUI,instructionPanel;

    [SerializeField] List<string> inputList;
    
    [SerializeField] private GameObject restartButton;

    [SerializeField] private CanvasGroup canvasGroupInGameUI;
    [SerializeField] private TextMeshProUGUI instruction;
    [SerializeField] private Tutorial tutorialData;  
    [SerializeField] TutorialCombo[] uiList;
    private UIInputs uIInputs = new UIInputs();
    /// <summary>
    /// Starts at -1 so the first AdvanceTutorial call moves it to step 0.
    /// </summary>
    private int tutorialIndex = -1;

    private int tutorialCompletionCounter = 0;
    /// <summary>
    /// Gates CheckCombo: cleared while a step advance is pending and set again by ListRequirements
    /// once the next checklist is shown.
    /// </summary>
    private bool isready = true;

    private TutorialRequirements currentRequirements = new TutorialRequirements();

     
    void Awake()
    {
        uIInputs.inputDictionary = new Dictionary<string,bool>();
        foreach(string word in inputList)
        {
            // Dictionary.Add throws if inputList holds the same word twice.
            uIInputs.inputDictionary.Add(word,false);
        }

        canvasGroupInGameUI = ingameUI.GetComponent<CanvasGroup>();

        SetCheckListVisiblity(false);

        // With no delay this loads step 0 and shows its instruction panel.
        StartCoroutine(AdvanceTutorial(0));
        restartButton.SetActive(false);
    }


    void SetCheckListVisiblity(bool value)
    {
        foreach(TutorialCombo ui in uiList)
        {
            ui.ResetColor();
            ui.gameObject.SetActive(value);
        }
    }
    void Start()
    {
        SetInGameUI(false);
        instructionPanel.SetActive(true);
     
    }

    void LateUpdate()
    {        
        // Clearing every flag after each frame means a combo only counts when all of its words
        // arrive within the same frame.
        foreach(string word in inputList)
        {
            uIInputs.inputDictionary[word] = false;
        }
    }

    public TextMeshProUGUI debugText;

    public void UIInput(object sender)
    {
        if(currentRequirements == null)
            return;

        // The sender must be a string; any other type makes this cast throw.
        string word = (string)sender;
        //Can only process UI Input here
        if(uIInputs.inputDictionary.ContainsKey(word))
        {
            uIInputs.inputDictionary[word] = true;
            debugText.text = word;
            // Once the index is past the last step, inputs are still flagged but no longer
            // checked.
            if(tutorialIndex < tutorialData.tutorial.Count && isready)
                CheckCombo();
        }
        
    }

    public void SetInGameUI(bool state)
    {
        if(state)
            canvasGroupInGameUI.alpha = 1;
        else
            canvasGroupInGameUI.alpha = 0;

        canvasGroupInGameUI.interactable = state;
        canvasGroupInGameUI.blocksRaycasts= state;
    }

    //Should be called after every input
    public void CheckCombo()
    {
        
        // A combo counts only when each of its words is a known input and currently flagged; an
        // empty combo leaves check false and never counts.
        foreach(SubCategory cat in currentRequirements.mainCategory.subCategory)
        {
            bool check = false;

            foreach(string word in cat.combo)
            {
                //Check if inputDictionary has key
                
                //Since Combo doesnt have all the inputlist words. Failsafe needed
                if(!uIInputs.inputDictionary.ContainsKey(word))
                {
                    check = false;
                    break;
                }

                //check if combo is correct
                if(uIInputs.inputDictionary[word])
                {
                    check = true;
                }
                else
                {
                    check = false;
                    break;
                }
                    
            }

            if(check)
            {
                for(int i = 0; i < cat.combo.Count;i++)
                {
                    // The words are overwritten in place in tutorialData, so this step's stored
                    // combo no longer holds its original words.
                    cat.combo[i] = "";
                }
                
                // Matches by list reference, giving the combo's position, which is also the uiList
                // entry that ListRequirements filled for it.
                int index = currentRequirements.mainCategory.subCategory.FindIndex(x => x.combo == cat.combo);
                
                uiList[index].SetAsComplete();
                tutorialCompletionCounter++;
            }
        }

        // The counter reaching the number of combos means the step is done; checking isready
        // starts only one advance.
        if(tutorialCompletionCounter == currentRequirements.mainCategory.subCategory.Count
            && isready)
        {
            isready = false;
            StartCoroutine(AdvanceTutorial(2));
        }
    }
    
    IEnumerator AdvanceTutorial(float delay)
    {
        Debug.Log("Advancing tutorial...");
        yield return new WaitForSeconds(delay);
        // Reset after the wait so counting for the new step starts from zero.
        tutorialCompletionCounter = 0;
        tutorialIndex++;
        if(tutorialIndex >= tutorialData.tutorial.Count)
        {
            TutorialQueueEmpty();
            yield break;
        }
        currentRequirements = tutorialData.tutorial[tutorialIndex];
        
        instruction.text = "Learn " + currentRequirements.name;

        // The checklist and game UI stay hidden until the player presses continue on the
        // instruction panel.
        SetCheckListVisiblity(false);
        SetInGameUI(false);
  
        instructionPanel.SetActive(true);
    }
    

    void TutorialQueueEmpty()
    {
        Debug.Log("All tutorials finished...");
        restartButton.SetActive(true);
    }
    
    void ListRequirements()
    {
        // Builds one checklist line per combo in order, joining words with a white plus sign, e.g.
        // combo A, B becomes "A + B" in uiList[0]; uiList needs at least as many entries as there
        // are combos.
        int index = 0;
        string word = "";
        foreach(SubCategory cat in currentRequirements.mainCategory.subCategory)
        {
            for(int i = 0; i < cat.combo.Count;i++)
            {
                word += cat.combo[i];
                if(i < cat.combo.Count - 1)
                {
                    word += "<font=\"LiberationSansSDF1\"><color=\"white\"> + </font>";
                }
            }

            uiList[index].gameObject.SetActive(true);
            uiList[index].SetText(word);
            index++;
            word = "";
        }
        // Checking resumes only now that the new step's checklist is visible.
        isready = true;
        
    }
    //Continue button in the instruction Panel
    public void ContinueButton()
    {
        instructionPanel.SetActive(false);
        SetInGameUI(true);
        ListRequirements();
        RemoveUIEmements();
    }

    void RemoveUIEmements()
    {
        //Unremove all the ui removed in the last round
        foreach(GameObject element in tutorialData.allRemovableElements.allRemovableButtons)
        {
            element.SetActive(true);
        }
        //Remove all the ui elements here
        foreach(GameObject element in currentRequirements.removableElements.removableButtons)
        {
            // A button found in both lists ends up hidden, because this loop runs after the
            // re-enabling loop.
            element.SetActive(false);
        }
        
    }
    
}
