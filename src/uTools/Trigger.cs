/*
 * Names the five pointer events from Unity's EventSystems: enter, down, click, up and exit.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.Events;

namespace uTools
{
    public enum Trigger
    {
        OnPointerEnter,
        OnPointerDown,
        OnPointerClick,
        OnPointerUp,
        OnPointerExit
    }
}
