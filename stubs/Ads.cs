// Stand-in for the ad network, billing and analytics plug-ins (CustomAdsManager, AdsPlugin): each call
// prints one line. A rewarded video is loaded only when the host says so (play/'s `video yes`), and
// BuyProduct answers unpaid: nothing is granted.
using UnityEngine;

public class CustomAdsManager
{
    public static CustomAdsManager instance = new CustomAdsManager();

    /// <summary>Set by the host: whether the ad network has a rewarded video ready.</summary>
    public static bool rewardedVideoReady;

    public static bool isRewardedVideoLoaded() => rewardedVideoReady;

    public static void ShowRewardedVideo() { Engine.Output("[ads] rewarded video"); }
    public static void ShowGPEndAd() { Engine.Output("[ads] gameplay end ad"); }
    public static void ShowMainMenuAd() { Engine.Output("[ads] main menu ad"); }
    public static void ShowGPStartAd() { Engine.Output("[ads] gameplay start ad"); }
    public static void ShowDailyRewardAd() { Engine.Output("[ads] daily reward ad"); }
    public static void ShowKnifeShopAd() { Engine.Output("[ads] knife shop ad"); }
    public static void ShowBossShopAd() { Engine.Output("[ads] boss shop ad"); }
    public static void ShowTrophiesShopAd() { Engine.Output("[ads] trophies shop ad"); }

    public void BuyProduct(string productId) { Engine.Output("[billing] " + productId + ": not paid, nothing granted"); }

    public void LogReportGeneralEventEvent(string eventName, float value) { Engine.Output("[analytics] " + eventName + " " + value); }
}

public class AdsPlugin
{
    public static AdsPlugin Instance = new AdsPlugin();

    public void showBannerAd() { Engine.Output("[ads] banner ad"); }
}
