/*
 * Serializable wrapper around a dictionary that maps string keys to boolean flags.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UIInputs
{
    public Dictionary<string, bool> inputDictionary;
}
