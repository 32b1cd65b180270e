/*
 * Shows a tutorial step's message and swaps its background between a default sprite and a
 * completed sprite. Start puts the default sprite back, and SetAsComplete and ResetColor can be
 * called in any order.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TutorialCombo : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI infoText;
    [SerializeField] private Image bgImage;

    [SerializeField] private Sprite defaultImage;
    [SerializeField] private Sprite completedImage;

    private void Start()
    {
        ResetColor();
    }

    public void SetText(string message)
    {
        infoText.text = message;
    }

    public void SetAsComplete()
    {
        bgImage.sprite = completedImage;
    }

    public void ResetColor()
    {
        bgImage.sprite = defaultImage;
    }
}
