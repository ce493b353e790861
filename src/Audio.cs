/*
 * Plays the click_ok clip through a single AudioSource, created on the first call on its own
 * object that survives scene loads.
 */
using UnityEngine;

/// <summary>
/// The game's sound effects.
/// </summary>
public static class Audio
{
    static AudioSource source;

    public static void PlayClickOk()
    {
        if (source == null)
        {
            source = new GameObject("Audio").AddComponent<AudioSource>();
            Object.DontDestroyOnLoad(source.gameObject);
        }
        source.PlayOneShot(Resourcer.GetAudio("click_ok"));
    }
}
