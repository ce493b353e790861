using System;
using UnityEngine;

public class SdkDouYinManager : MonoSingleton<SdkDouYinManager>
{

    /// <summary>
    /// 是否开启sdk广告
    /// </summary>
    public bool isOpenSdk = false;

    SdkDouYinBase SdkDouYin
    {
        get
        {
            // Created lazily on first access, so with ads off and no Load call no SdkDouYinBase is
            // ever made.
            if (sdkDouYinBase == null)
            {
                sdkDouYinBase = new SdkDouYinBase();
            }
            return sdkDouYinBase;
        }
    }

    SdkDouYinBase sdkDouYinBase;

    private void Start()
    {
        // Preloading happens only when ads are on; the public Load methods themselves do not check
        // isOpenSdk.
        if(isOpenSdk)
        {
            LoadRewardAd();
            LoadNativeNannerAd();
            LoadFullScreenVideoAd();
        }
    }

    #region 激励视频

    /// <summary>
    /// 初始化激励视频
    /// </summary>
    public void LoadRewardAd()
    {
        SdkDouYin.LoadRewardAd();
    }

    /// <summary>
    /// 展示激励视频
    /// </summary>
    public void ShowRewardAd(Action successAction, Action<int,string> failAction)
    {
        if (isOpenSdk)
        {
            SdkDouYin.ShowRewardAd(successAction, failAction);
        }
        else
        {
            // With ads off the reward is granted at once and failAction is never called; a null
            // callback is skipped.
            successAction?.Invoke();
        }
    }

    #endregion

    #region 原生banner

    /// <summary>
    /// 初始化原生banner广告
    /// </summary>
    public void LoadNativeNannerAd()
    {
        SdkDouYin.LoadNativeNannerAd();
    }

    /// <summary>
    /// 展示原生banner广告
    /// </summary>
    public void ShowNativeNannerAd(Action successAction)
    {
        if (isOpenSdk)
        {
            SdkDouYin.ShowNativeNannerAd(successAction);
        }
        else
        {
            // With ads off, success runs immediately, as with the reward video.
            successAction?.Invoke();
        }
    }

    #endregion

    #region 全屏视频

    /// <summary>
    /// 初始化全屏视频
    /// </summary>
    public void LoadFullScreenVideoAd()
    {
        SdkDouYin.LoadFullScreenVideoAd();
    }

    /// <summary>
    /// 展示全屏视频
    /// </summary>
    public void ShowFullScreenVideoAd(Action successAction, Action<int, string> failAction)
    {
        if (isOpenSdk)
        {
            SdkDouYin.ShowFullScreenVideoAd(successAction,failAction);
        }
        else
        {
            successAction?.Invoke();
        }
    }

    #endregion
}
