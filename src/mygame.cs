/*
 * On Start, copies the curve's keyframes, logs the curve length beside the array length, and then
 * logs each key's time and value.
 */
using UnityEngine;

public class mygame : MonoBehaviour
{
    public GameObject[] objlist;
    public AnimationCurve curve;
    private int length = 0;
    private Keyframe[] keyframs;
    private void GetValeCurve()
    {
        this.keyframs = this.curve.keys;
        this.length = this.curve.length;
        Debuger.Log(this.length + "       " + this.keyframs.Length);
        for (int i = 0; i < this.keyframs.Length; i++)
        {
            Debuger.Log(this.keyframs[i].time + "       " + this.keyframs[i].value);
        }
    }
    private void Start()
    {
        GetValeCurve();
    }
}
