/*
 * Keeps this object alive across scene loads from Awake onward.
 */
using UnityEngine;

public class DontDestroyOnLoad:MonoBehaviour {
    void Awake()
    {
        GameObject.DontDestroyOnLoad(this.gameObject);
    }
}
