// Stand-in for the Prime31 Chartboost and AdMob Android plug-ins (ad services): start-up is
// recorded, an interstitial request loads one ad at once, and showing it prints and counts.
using System;
using UnityEngine;

namespace Prime31
{
    public static class ChartboostAndroid
    {
        public static string appId;

        public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInTestMode)
        {
            ChartboostAndroid.appId = appId;
            Debug.Log("[chartboost] started for app " + appId);
        }
    }

    public static class AdMobAndroidManager
    {
        public static event Action interstitialReceivedAdEvent;
        public static event Action<string> interstitialFailedToReceiveAdEvent;

        internal static void Received()
        {
            interstitialReceivedAdEvent?.Invoke();
        }
    }

    public static class AdMobAndroid
    {
        public static bool interstitialLoaded;
        public static int interstitialsShown;

        public static void requestInterstitial(string adUnitId)
        {
            interstitialLoaded = true;
            AdMobAndroidManager.Received();
        }

        public static void displayInterstitial()
        {
            if (!interstitialLoaded)
            {
                return;
            }
            interstitialLoaded = false;
            interstitialsShown++;
            Debug.Log("[admob] interstitial ad shown");
        }
    }
}
