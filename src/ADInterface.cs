using UnityEngine;
using PhoneServices;

/// <summary>
/// The game's bridge to the phone's ad network. A finished rewarded video pays out through the
/// open panel its tag names.
/// </summary>
public static class ADInterface
{
    public static bool GetVideoAdStatus()
    {
        return AdNetwork.IsVideoReady();
    }

    public static void ShowVideoAD(string tag)
    {
        AdNetwork.ShowRewardedVideo(finished =>
        {
            if (!finished)
            {
                return;
            }

            switch (tag)
            {
                case "FreeCoins":
                    Object.FindObjectOfType<FreeCoins>().CoinsRewardCallBack();
                    break;
                case "OffLineTriple":
                    Object.FindObjectOfType<OFFLineBouns>().OffLineRewardCallBack();
                    break;
                case "Tiral":
                    Object.FindObjectOfType<HeroChange>().TrialCallBack();
                    break;
            }
        });
    }

    // Interstitials show only while ads are on (no "Remove Ads" purchase).
    public static void ShowInterstitial()
    {
        if (GlobalVariable.adStatus)
        {
            AdNetwork.ShowInterstitial();
        }
    }
}
