// Stand-in host helper (not Unity's): puts the service and SDK stand-ins back to their first state, between tests.
using Firebase.Analytics;
using Firebase.RemoteConfig;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation.UnityAds;
using GooglePlayGames;
using UnityEngine;

namespace StandIn
{
    public static class Services
    {
        public static void Reset()
        {
            Social.Active = null;
            PlayGamesPlatform.Reset();
            Billing.Reset();
            lock (FirebaseAnalytics.events) FirebaseAnalytics.events.Clear();
            FirebaseRemoteConfig.Reset();
            RewardBasedVideoAd.Reset();
            BannerView.last = null;
            InterstitialAd.last = null;
            UnityAds.gdprConsent = null;
        }
    }
}
