/*
 * Moves actions from any thread onto the main thread: QueueOnMainThread only appends under a lock,
 * and each Update turns queued items into delayed ones due at Time.time plus their delay, then
 * runs those that are due.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions queued from any thread on the main thread, in a later frame, after their delay.
/// </summary>
public class Loom : MonoBehaviour
{
    static readonly List<KeyValuePair<Action, float>> queued = new List<KeyValuePair<Action, float>>();
    readonly List<KeyValuePair<Action, float>> delayed = new List<KeyValuePair<Action, float>>();

    public static void QueueOnMainThread(Action action, float time = 0)
    {
        lock (queued)
        {
            queued.Add(new KeyValuePair<Action, float>(action, time));
        }
    }

    void Update()
    {
        lock (queued)
        {
            foreach (var item in queued)
            {
                delayed.Add(new KeyValuePair<Action, float>(item.Key, Time.time + item.Value));
            }
            queued.Clear();
        }
        // A copy is iterated because due items are removed from delayed inside the loop.
        foreach (var item in delayed.ToArray())
        {
            if (item.Value <= Time.time)
            {
                delayed.Remove(item);
                item.Key();
            }
        }
    }
}
