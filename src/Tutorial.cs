/*
 * Serializable data shapes for a sequence of tutorial steps: each step has a name, groups of
 * input-word combos to perform and buttons to hide, and a full list of hideable buttons sits
 * alongside the steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Tutorial
{
    public List<TutorialRequirements> tutorial; 
    public AllRemovableElements allRemovableElements;
}

[Serializable]
public class TutorialRequirements
{
    public string name;
    public MainCategory mainCategory;
    public RemovableElements removableElements;
}

[Serializable]
public class RemovableElements
{
    public List<GameObject> removableButtons;
}

[Serializable]
public class AllRemovableElements
{
    public List<GameObject> allRemovableButtons;

}

[Serializable]
public class MainCategory
{
    public List<SubCategory> subCategory;
}

[Serializable]
public class SubCategory
{
    public List<string> combo;
}
