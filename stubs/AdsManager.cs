// Stand-in for the ad service's AdsManager (AdMob interstitials and banners, Unity Ads): it prints the
// ad that it would show, with its ID, and reaches no network.
using System;

public class AdsManager
{
    static AdsManager shared;

    public string admobIntertitialID, UnityAdsId;

    public static AdsManager SharedObject() => shared ??= new AdsManager();

    public void Initialize() => Console.WriteLine($"Ads initialised: AdMob {admobIntertitialID}, Unity Ads {UnityAdsId}");

    public void ShowUnityADS() => Console.WriteLine($"Ad shown: Unity Ads video ({UnityAdsId})");

    public void ShowAdmobInterstitial() => Console.WriteLine($"Ad shown: AdMob interstitial ({admobIntertitialID})");

    public void ShowBanner() => Console.WriteLine($"Ad shown: AdMob banner ({admobIntertitialID})");

    public void HideBanner() => Console.WriteLine("Ad hidden: AdMob banner");
}
