/*
 * Declares a concrete parameterless UnityEvent type for listeners to subscribe to.
 */
using UnityEngine;
using UnityEngine.Events;

public class TimerUpdateEvent : UnityEvent { }
