/*
 * A Simple_Msg carrying hot update progress as a double value.
 */
using UnityEngine;

public class ShowHotUpdateProgressMsg : Simple_Msg
{
    public double progress;

}
