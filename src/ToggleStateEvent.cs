/*
 * Declares a concrete UnityEvent type whose listeners receive one int argument.
 */
using UnityEngine;
using UnityEngine.Events;

public class ToggleStateEvent : UnityEvent<int> { }
