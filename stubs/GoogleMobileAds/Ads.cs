// Stand-in for the Google Mobile Ads plugin and its Unity Ads mediation adapter (ad service, not rebuilt): no ads are fetched; an ad with a unit id loads at once.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom = 1, TopRight = 3 }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class Reward : EventArgs { }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddExtra(string key, string value) { return this; }

            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    // Raises the load result; every ad loads when its unit id is not empty.
    internal static class AdLoad
    {
        internal static void Raise(object ad, bool loaded, EventHandler<EventArgs> onLoaded, EventHandler<AdFailedToLoadEventArgs> onFailed)
        {
            if (loaded && onLoaded != null) onLoaded(ad, EventArgs.Empty);
            if (!loaded && onFailed != null) onFailed(ad, new AdFailedToLoadEventArgs());
        }
    }

    public class InterstitialAd
    {
        // The interstitial made last, for tests.
        public static InterstitialAd last;

        private readonly string m_unitId;
        private bool m_loaded;

        public InterstitialAd(string adUnitId)
        {
            m_unitId = adUnitId;
            last = this;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            m_loaded = !string.IsNullOrEmpty(m_unitId);
            AdLoad.Raise(this, m_loaded, OnAdLoaded, OnAdFailedToLoad);
        }

        public bool IsLoaded() { return m_loaded; }

        // Shown and closed at once; an interstitial is shown only once.
        public void Show()
        {
            if (!m_loaded) return;
            m_loaded = false;
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy() { m_loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd s_instance;
        private bool m_loaded;

        // Host switches (not the SDK's): whether the network has a video to give, and whether the viewer watches it to the end.
        public bool fills = true, watchedToEnd = true;

        public static RewardBasedVideoAd Instance { get { return s_instance ?? (s_instance = new RewardBasedVideoAd()); } }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        internal static void Reset() { s_instance = null; }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            m_loaded = fills && !string.IsNullOrEmpty(adUnitId);
            AdLoad.Raise(this, m_loaded, OnAdLoaded, OnAdFailedToLoad);
        }

        public bool IsLoaded() { return m_loaded; }

        // Rewarded when watched to the end, then closed; the video is used up.
        public void Show()
        {
            if (!m_loaded) return;
            m_loaded = false;
            if (watchedToEnd && OnAdRewarded != null) OnAdRewarded(this, new Reward());
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class BannerView
    {
        // The banner made last, for tests.
        public static BannerView last;

        private readonly string m_unitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_unitId = adUnitId;
            this.position = position;
            last = this;
        }

        public AdPosition position { get; private set; }
        public bool isLoaded { get; private set; }
        // A loaded banner is on screen until hidden or destroyed.
        public bool visible { get; private set; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            isLoaded = visible = !string.IsNullOrEmpty(m_unitId);
            AdLoad.Raise(this, isLoaded, OnAdLoaded, OnAdFailedToLoad);
        }

        public void Show() { visible = isLoaded; }

        public void Hide() { visible = false; }

        public void Destroy() { isLoaded = visible = false; }
    }
}

namespace GoogleMobileAds.Api.Mediation.UnityAds
{
    public class UnityAds
    {
        // The consent last passed on (null until called).
        public static bool? gdprConsent;

        public static void SetGDPRConsentMetaData(bool consent) { gdprConsent = consent; }
    }
}
