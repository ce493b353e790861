/*
 * A Simple_Msg carrying a single NotifyViewType value named notifyView.
 */
using UnityEngine;
public class GameInitMsg : Simple_Msg
{
    public NotifyViewType notifyView;

}
