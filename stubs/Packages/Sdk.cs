// Stand-ins for the ad network SDK (ByteDance.Union ad types, SdkDouYinBase) and the analytics SDK
// (UMSDKInfo), and for ToLua's Lua_Debug record. No ad network is here: there is never an ad to show.
using System;
using UnityEngine;

namespace ByteDance.Union
{
    public class BannerAd { }
    public class SplashAd { }
    public class NativeAd { }
    public class InteractionAd { }
    public class FeedAd { }
    public class ExpressAd { }
    public class DrawFeedAd { }
}

namespace LuaInterface
{
    public struct Lua_Debug
    {
    }
}

public class SdkDouYinBase
{
    public const int NoAdCode = 20001;
    public const string NoAdMessage = "暂无广告";

    public void LoadRewardAd() { Debug.Log("SdkDouYinBase: LoadRewardAd, no ad network"); }
    public void LoadNativeNannerAd() { Debug.Log("SdkDouYinBase: LoadNativeNannerAd, no ad network"); }
    public void LoadFullScreenVideoAd() { Debug.Log("SdkDouYinBase: LoadFullScreenVideoAd, no ad network"); }
    public void ShowRewardAd(Action successAction, Action<int, string> failAction) { if (failAction != null) failAction(NoAdCode, NoAdMessage); }
    public void ShowFullScreenVideoAd(Action successAction, Action<int, string> failAction) { if (failAction != null) failAction(NoAdCode, NoAdMessage); }
    public void ShowNativeNannerAd(Action successAction) { Debug.Log("SdkDouYinBase: no native banner to show"); }
}

public class UMSDKInfo : MonoSingleton<UMSDKInfo>
{
    public void FinishLevel(int level) { Debug.Log("UMSDKInfo FinishLevel " + level); }
}
