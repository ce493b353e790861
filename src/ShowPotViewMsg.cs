/// <summary>
/// Show and hide messages for the pot view, carrying an EPotViewType.
/// </summary>
public class ShowPotViewMsg : Simple_Msg
{
    public EPotViewType ePotViewType;

}

public class HidePotViewMsg : Simple_Msg
{

}
