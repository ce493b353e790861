using System;
using UnityEngine;

/// <summary>
/// The prompts of the entry scene: a PromptManager on the same object shows them.
/// </summary>
[RequireComponent(typeof(PromptManager))]
public class EntryPromptManager : MonoSingleton<EntryPromptManager>
{
    PromptManager prompts
    {
        get { return GetComponent<PromptManager>(); }
    }

    public bool isShow
    {
        get { return prompts.isShow; }
        set { prompts.isShow = value; }
    }

    public void Show(string str, Action ok, Action cancel, float timeout, TextAnchor textAlignment)
    {
        prompts.Show(str, ok, cancel, timeout, PROMPT_TYPE.landscape, 45, textAlignment);
    }
}
