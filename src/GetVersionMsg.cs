/*
 * A Simple_Msg carrying a version string and a download URL.
 */
using UnityEngine;
using CoreFramework;

public class GetVersionMsg : Simple_Msg
{
    public string versionStr;
    public string downloadURL;
}
