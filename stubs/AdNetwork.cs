// Stand-in for the phone's ad network SDK (rewarded videos and interstitials), reached only
// through the game's ADInterface. A loaded video plays to the end at once.
using System;
using UnityEngine;

namespace PhoneServices
{
    public static class AdNetwork
    {
        // Stand-in setting: true when a rewarded video is loaded; tests turn it off.
        public static bool videoLoaded = true;
        // Stand-in counter: interstitials shown so far.
        public static int interstitialShown;

        public static bool IsVideoReady()
        {
            return videoLoaded;
        }

        public static void ShowRewardedVideo(Action<bool> onFinished)
        {
            if (videoLoaded) Engine.Log("[ads] rewarded video played");
            onFinished(videoLoaded);
        }

        public static void ShowInterstitial()
        {
            interstitialShown++;
            Engine.Log("[ads] interstitial shown");
        }
    }
}
