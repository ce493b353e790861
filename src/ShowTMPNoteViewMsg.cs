/*
 * A Simple_Msg carrying a notice string and an onDone Action callback.
 */
using System;

public class ShowTMPNoteViewMsg : Simple_Msg
{

    public string noticeStr;
    public Action onDone;

}
