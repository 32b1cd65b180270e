/*
 * Turns one typed line into one player action and then advances the game by exactly one frame. A
 * "wait N" line is the exception: it runs N seconds of frames instead. A line with "=" edits an
 * input field, slider or toggle, and "look" prints the active hierarchy and the mixer volumes.
 * "click" presses the left mouse button, and any other line presses each named button in turn,
 * finding widgets by GameObject name.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's side: each input line is one action, followed by one frame.
/// </summary>
public static class Player
{
    public static void Do(string line)
    {
        // RemoveEmptyEntries makes "wait  2", with a double space, still split into the two words
        // "wait" and "2".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);

        if (words.Length == 2 && words[0] == "wait")
        {
            // Parsing with the invariant culture makes "0.5" read as half a second on any machine
            // locale. The early return means a wait adds no extra Engine.Frame after its run.
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return;
        }

        // This test comes before look and click, so any line containing "=" is an edit. The name
        // is trimmed but the value is not: "PlayerName = Ann" sets " Ann".
        if (line.Contains('='))
        {
            Edit(line.Substring(0, line.IndexOf('=')).Trim(), line.Substring(line.IndexOf('=') + 1));
        }
        else if (line.Trim() == "look")
        {
            Look();
        }
        else if (line.Trim() == "click")
        {
            Engine.PressKey(KeyCode.Mouse0);
        }
        else
        {
            // For example, "Jab Kick" presses Jab and then Kick, both inside the same frame.
            foreach (string name in words)
            {
                Press(name);
            }
        }

        Engine.Frame();
    }

    static void Press(string name)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();

        // Unity's bool test on the Button catches both a missing object and an object without a
        // Button. The press also needs every ancestor CanvasGroup to be interactable.
        if (button && button.interactable && Interactable(button.transform))
        {
            button.onClick.Invoke();
        }
        else
        {
            Console.WriteLine(name + " cannot be pressed");
        }
    }

    /// <summary>
    /// Walks up the parent chain and ends as true at the root. One CanvasGroup with interactable
    /// false anywhere above blocks the press.
    /// </summary>
    static bool Interactable(Transform transform) =>
        transform == null || ((transform.GetComponent<CanvasGroup>()?.interactable ?? true) && Interactable(transform.parent));

    static void Edit(string name, string value)
    {
        GameObject target = GameObject.Find(name);

        if (target?.GetComponent<TMP_InputField>() is TMP_InputField field)
        {
            field.text = value;
            // Invoking onEndEdit by hand imitates the player finishing an edit, because assigning
            // text alone fires nothing.
            field.onEndEdit.Invoke(value);
        }
        else if (target?.GetComponent<Slider>() is Slider slider)
        {
            slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (target?.GetComponent<Toggle>() is Toggle toggle)
        {
            // bool.Parse accepts "true" or "false" in any case and throws on anything else, and
            // that exception leaves Do uncaught.
            toggle.isOn = bool.Parse(value);
        }
        else
        {
            Console.WriteLine(name + " cannot be set");
        }
    }

    static void Look()
    {
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            Show(root.transform, "");
        }

        foreach (string parameter in new[] { "MasterVolume", "BGMVolume", "SFXVolume" })
        {
            // A volume the mixer has no stored value for prints as "unset".
            Console.WriteLine(parameter + ": " + (Scenes.mixer.GetFloat(parameter, out float dB) ? dB + " dB" : "unset"));
        }
    }

    static void Show(Transform transform, string indent)
    {
        GameObject shown = transform.gameObject;
        // Returning before the child loop hides an inactive object's whole subtree.
        if (!shown.activeSelf) return;

        string line = indent + shown.name;
        if (shown.GetComponent<TMP_Text>() is TMP_Text text) line += " \"" + text.text + "\"";
        if (shown.GetComponent<TMP_InputField>() is TMP_InputField field) line += " [" + field.text + "]";
        if (shown.GetComponent<Slider>() is Slider slider) line += " = " + slider.value;
        if (shown.GetComponent<Toggle>() is Toggle toggle) line += toggle.isOn ? " [x]" : " [ ]";
        if (shown.GetComponent<Image>() is Image image && image.enabled)
        {
            line += " (" + (image.sprite ? image.sprite.name : "no sprite") + ", alpha " + image.color.a + ")";
        }
        if (shown.GetComponent<Button>() is Button button && !button.interactable) line += " locked";
        if (shown.GetComponent<CanvasGroup>() is CanvasGroup group && group.alpha == 0) line += " (hidden)";
        Console.WriteLine(line);

        foreach (Transform child in transform)
        {
            Show(child, indent + "  ");
        }
    }
}
