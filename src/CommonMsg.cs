/*
 * Message types for the Simple_Msg system. Two carry an Index, and OnImageSelectMsg inherits a
 * string payload.
 */
using System;

public class StartGameMsg : Simple_Msg
{
}

public class ShowScanQRCodeViewMsg : Simple_Msg
{
}

public class ReDownloadResourceMsg : Simple_Msg
{

}

public class ChangeScrollPosMsg : Simple_Msg
{
    public int Index;

}
public class ChangeToggleMsg : Simple_Msg
{
    public int Index;
}

public class ShowChangeSecondPwdViewMsg : Simple_Msg
{
}

public class OnImageSelectMsg : String_Base_Msg
{
}
