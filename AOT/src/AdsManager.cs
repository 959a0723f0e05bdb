/*
 * Keeps one ad manager per scene and drives AdMob banner, interstitial and rewarded-video ads.
 * Initialize stores the consent flag used in each request's npa extra and reads the interstitial
 * interval from remote config. On its first run it also starts the interval timer, initializes the
 * SDK and hooks rewarded-video events. It then loads the rewarded video and, unless ads were
 * removed, an interstitial and a banner. Interstitial and rewarded callbacks are kept in fields
 * and run from the SDK close or reward events, after which a new ad is loaded; the removed-ads
 * choice is saved in PlayerPrefs and cached.
 */
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation.UnityAds;

using System;
using System.Collections;

using UnityEngine;

public class AdsManager : MonoBehaviour {

    private static AdsManager _instance;

    [Header ("Admob")]
    [SerializeField]
    private string m_admobId;

    [Header ("Banner")]
    [SerializeField]
    private string m_bannerId;

    [Header ("Interstitial")]
    [SerializeField]
    private string m_interstitialId;

    [Header ("Rewarded Video")]
    [SerializeField]
    private string m_rewardedVideoId;

    private InterstitialAd m_interstitial;
    private BannerView m_banner;

    private RewardBasedVideoAd m_rewardedVideo;
    [SerializeField]
    private int m_maxRetryCount = 10;

    /// <summary>
    /// Rewarded-video result callback: true after a reward, false when the video closes without
    /// one.
    /// </summary>
    private Action<bool> onCompleteMethod;

    private Action onInterstitialClosed;

    /// <summary>
    /// True from showing a rewarded video until its reward event; tells the close handler whether
    /// to report false.
    /// </summary>
    private bool m_triggerCompleteMethod;

    private bool m_isGdprConsent;

    private bool m_initialized;

    /// <summary>
    /// Raised by the timer coroutine once m_interstitialTime has passed and cleared by
    /// ShowInterstitialTime.
    /// </summary>
    private bool m_isShowInterstitial;
    [Header ("Settings")]

    [SerializeField]
    private AdPosition m_bannerPosition = AdPosition.Bottom;

    [SerializeField]
    private float m_interstitialTime = 120f;

    /// <summary>
    /// -1 means not yet read from PlayerPrefs; otherwise it holds 0 or 1.
    /// </summary>
    private int m_isAdsRemoved = -1;

    /// <summary>
    /// Consecutive failed loads; reset on a successful load and capped by m_maxRetryCount.
    /// </summary>
    private int m_currentRetryRewardedVideo;
    private int m_currentRetryBanner;

    private AdPosition m_CurrentBannerPosition;

    public static AdsManager Instance { get { return _instance; } }

    public bool initialized {
        get { return m_initialized; }
    }

    public bool isAdsRemoved {
        get {
            // PlayerPrefs is read only on first access; later reads use the cached value.
            if (m_isAdsRemoved == -1) {
                m_isAdsRemoved = PlayerPrefs.GetInt ("isAdsRemoved", 0);
            }

            return m_isAdsRemoved == 1;
        }
        protected set {
            m_isAdsRemoved = value ? 1 : 0;
            PlayerPrefs.SetInt ("isAdsRemoved", m_isAdsRemoved);
        }
    }

    /// <summary>
    /// The first instance becomes the static one; any later copy destroys its own GameObject.
    /// </summary>
    private void Awake () {
        if (_instance == null) {
            _instance = this;
        } else {
            Destroy (gameObject);
        }
    }

    /// <summary>
    /// May run more than once (see SetGDPRConsent); SDK setup, the interstitial timer and
    /// rewarded-video handlers are added only the first time.
    /// </summary>
    public void Initialize (bool isConsent) {
        m_isGdprConsent = isConsent;

        if (RemoteConfigManager.Instance != null) {
            // Overrides the serialized 120-second default on every Initialize call while a remote
            // config manager exists.
            m_interstitialTime = (float) RemoteConfigManager.Instance.GetDouble ("timer_interstitial_gameover");
        }

        if (!m_initialized) {
            StartCoroutine (TimerShowInterstitial ());

            MobileAds.Initialize (m_admobId);

            m_rewardedVideo = RewardBasedVideoAd.Instance;
            m_rewardedVideo.OnAdLoaded += OnAdmobRewardedVideoLoaded;
            m_rewardedVideo.OnAdRewarded += OnAdmobRewardedVideoWatched;
            m_rewardedVideo.OnAdFailedToLoad += OnAdmobRewardedVideoFailed;
            m_rewardedVideo.OnAdClosed += OnAdmobRewardedVideoClosed;
        }

        // Sent on every call, so a consent change made through SetGDPRConsent also reaches the
        // Unity Ads adapter.
        UnityAds.SetGDPRConsentMetaData (m_isGdprConsent);

        LoadAdmobRewardVideo ();

        if (!isAdsRemoved) {

            LoadAdmobInterstitial ();

            LoadAdmobBanner ();
        }

        m_initialized = true;
    }

    private IEnumerator TimerShowInterstitial () {
        while (true) {
            // While an earlier interval is still unclaimed the timer idles; with 120 s the flag
            // rises 120 s after start and again 120 s after each ShowInterstitialTime that
            // consumes it.
            if (m_isShowInterstitial) {
                yield return null;
                continue;
            }

            float timer = 0f;
            while (timer < m_interstitialTime) {
                // Real frame time, so the wait does not depend on frame rate or pauses.
                timer += Time.unscaledDeltaTime;

                yield return null;
            }

            m_isShowInterstitial = true;
        }
    }

    /// <summary>
    /// With ads removed the callback runs at once; otherwise it waits up to 4 s for an
    /// interstitial, shows it and runs the callback when it closes, or runs it directly if none
    /// loaded.
    /// </summary>
    public void OnLoaded (Action callback) {
        if (isAdsRemoved) {
            if (callback != null) callback ();
            return;
        }

        StartCoroutine (WaitAdsOnLoadedRuntime (() => {
            if (callback != null) callback ();
        }));
    }

    private IEnumerator WaitAdsOnLoadedRuntime (Action callback) {
        float timer = 0f;
        while (timer < 4f) {
            timer += Time.unscaledDeltaTime;

            if (IsInterstitialAvailable ()) {
                break;
            }

            yield return null;
        }

        // Checked again because the loop may also end on the 4-second timeout.
        if (IsInterstitialAvailable ()) {
            ShowInterstitial (callback);
        } else if (callback != null) {
            callback ();
        }
    }

    /// <summary>
    /// Shows an interstitial only once the timer has raised the flag; otherwise the callback runs
    /// now.
    /// </summary>
    public void ShowInterstitialTime (Action callback) {
        if (m_isShowInterstitial) {
            m_isShowInterstitial = false;
            ShowInterstitial (callback);
        } else {
            if (callback != null) callback ();
        }
    }

    public void ShowInterstitialTime () {
        ShowInterstitialTime (null);
    }

    public void ShowInterstitial (Action callback) {
        if (isAdsRemoved == false) {
            ShowAdmobInterstial (callback);
        } else {
            if (callback != null)
                callback ();
        }
    }

    public void ShowInterstial () {
        ShowInterstitial (null);
    }

    public void ShowBanner (AdPosition bannerPosition) {
        if (isAdsRemoved) return;

        // Remembered for the parameterless ShowBanner.
        m_CurrentBannerPosition = bannerPosition;
        ShowAdmobBanner (bannerPosition);
    }

    public void ShowBanner () {
        ShowBanner (m_CurrentBannerPosition);
    }

    public void HideBanner () {
        HideAdmobBanner ();
    }

    /// <summary>
    /// When no video is loaded nothing is shown and the callback is not called.
    /// </summary>
    public void ShowRewardedVideo (Action<bool> callback) {
        if (IsRewardVideoAvailable () == true) {
            ShowAdmobRewardedVideo (callback);
        }
    }

    public bool IsRewardVideoAvailable () {
        return IsAdmobRewardVideoAvailable ();
    }

    public bool IsInterstitialAvailable () {
        return !isAdsRemoved && IsAdmobInterstitialLoaded ();
    }

    /// <summary>
    /// The banner is hidden only when removing; passing false clears the saved flag without loading
    /// any ad.
    /// </summary>
    public void RemoveAds (bool active) {
        if (active) RemoveAds ();
        isAdsRemoved = active;
    }

    private void RemoveAds () {
        HideBanner ();
    }

    /// <summary>
    /// Ignored before the first Initialize; afterwards it reruns Initialize, which reloads ads with
    /// the new npa value.
    /// </summary>
    public void SetGDPRConsent (bool isConsent) {
        if (m_initialized) {
            Initialize (isConsent);
        }
    }

    /// <summary>
    /// The previous interstitial is destroyed first, so at most one exists; with an empty id
    /// nothing new is loaded.
    /// </summary>
    private void LoadAdmobInterstitial () {
        if (m_interstitial != null) {
            m_interstitial.Destroy ();
        }

        if (string.IsNullOrEmpty (m_interstitialId)) {
            return;
        }

        m_interstitial = new InterstitialAd (m_interstitialId);
        // npa=1 asks AdMob for non-personalized ads when consent is false.
        AdRequest adRequest = new AdRequest.Builder ()
            .AddExtra ("npa", (m_isGdprConsent ? "0" : "1"))
            .Build ();

        m_interstitial.LoadAd (adRequest);
        // Handlers attach to this new instance; the load and fail handlers detach themselves after
        // firing once.
        m_interstitial.OnAdLoaded += OnAdmobInterstitialLoaded;
        m_interstitial.OnAdClosed += OnAdmobInterstitialClosed;
        m_interstitial.OnAdFailedToLoad += OnAdmobInterstitialFailed;
    }

    private bool IsAdmobInterstitialLoaded () {
        return m_interstitial != null && m_interstitial.IsLoaded ();
    }

    private void OnAdmobInterstitialLoaded (object sender, EventArgs e) {
        m_interstitial.OnAdLoaded -= OnAdmobInterstitialLoaded;
    }

    private void OnAdmobInterstitialFailed (object sender, AdFailedToLoadEventArgs e) {
        m_interstitial.OnAdFailedToLoad -= OnAdmobInterstitialFailed;
    }

    private void OnAdmobInterstitialClosed (object sender, EventArgs e) {
        // With no interstitial made yet (before Initialize, or no id) there is no handler to remove.
        if (m_interstitial != null) m_interstitial.OnAdClosed -= OnAdmobInterstitialClosed;

        // The stored callback runs before the next interstitial starts loading.
        if (onInterstitialClosed != null) onInterstitialClosed ();

        LoadAdmobInterstitial ();
    }

    private void ShowAdmobInterstial (Action callback) {
        onInterstitialClosed = callback;

        if (IsAdmobInterstitialLoaded ()) {
            m_interstitial.Show ();
        } else {
            // Without a loaded ad the close path is simulated one frame later, so the callback
            // still runs and a new load starts.
            StartCoroutine (WaitFrame (() => {

                OnAdmobInterstitialClosed (null, null);
            }));
        }
    }

    private void LoadAdmobRewardVideo () {
        if (string.IsNullOrEmpty (m_rewardedVideoId)) {
            return;
        }

        AdRequest request = new AdRequest.Builder ()
            .AddExtra ("npa", m_isGdprConsent ? "0" : "1")
            .Build ();

        m_rewardedVideo.LoadAd (request, m_rewardedVideoId);
    }

    private void OnAdmobRewardedVideoLoaded (object sender, EventArgs e) {
        m_currentRetryRewardedVideo = 0;
    }

    /// <summary>
    /// Clearing the flag stops a later close event from also reporting false.
    /// </summary>
    private void OnAdmobRewardedVideoWatched (object sender, Reward e) {
        if (onCompleteMethod != null) {
            onCompleteMethod (true);
        }

        m_triggerCompleteMethod = false;
    }

    private void OnAdmobRewardedVideoFailed (object sender, AdFailedToLoadEventArgs e) {
        // With the default of 10, up to 10 reloads follow consecutive failures; after that the
        // next load comes from a close or Initialize.
        if (m_currentRetryRewardedVideo < m_maxRetryCount) {
            m_currentRetryRewardedVideo++;
            LoadAdmobRewardVideo ();
        }
    }

    private void OnAdmobRewardedVideoClosed (object sender, EventArgs e) {
        if (m_triggerCompleteMethod && onCompleteMethod != null) {
            onCompleteMethod (false);
        }

        // A fresh video is requested after every close, rewarded or not.
        LoadAdmobRewardVideo ();
    }

    private bool IsAdmobRewardVideoAvailable () {
        return m_rewardedVideo != null && m_rewardedVideo.IsLoaded ();
    }

    private void ShowAdmobRewardedVideo (Action<bool> callback) {
        if (IsAdmobRewardVideoAvailable () == true) {
            onCompleteMethod = callback;
            m_triggerCompleteMethod = true;
            m_rewardedVideo.Show ();
        }
    }

    private void LoadAdmobBanner () {
        if (m_banner != null) {
            m_banner.Destroy ();
        }

        if (string.IsNullOrEmpty (m_bannerId)) {
            return;
        }

        m_banner = new BannerView (m_bannerId, AdSize.SmartBanner, m_bannerPosition);
        AdRequest request = new AdRequest.Builder ()
            .AddExtra ("npa", m_isGdprConsent ? "0" : "1")
            .Build ();
        m_banner.LoadAd (request);
        m_banner.OnAdFailedToLoad += OnAdmobBannerFailed;
        m_banner.OnAdLoaded += OnAdmobBannerLoadSuccess;
    }

    /// <summary>
    /// Handlers are detached because each retry builds a new BannerView with its own handlers.
    /// </summary>
    private void OnAdmobBannerFailed (object sender, AdFailedToLoadEventArgs e) {
        m_banner.OnAdFailedToLoad -= OnAdmobBannerFailed;
        m_banner.OnAdLoaded -= OnAdmobBannerLoadSuccess;

        if (m_currentRetryBanner < m_maxRetryCount) {
            m_currentRetryBanner++;
            LoadAdmobBanner ();
        }

    }

    private void OnAdmobBannerLoadSuccess (object sender, System.EventArgs e) {
        m_banner.OnAdFailedToLoad -= OnAdmobBannerFailed;
        m_banner.OnAdLoaded -= OnAdmobBannerLoadSuccess;
        m_currentRetryBanner = 0;
    }

    private void ShowAdmobBanner (AdPosition position) {
        // The same position shows the existing banner; a new position rebuilds it, since
        // LoadAdmobBanner passes the position into the BannerView constructor.
        if (m_banner != null) {
            if (m_bannerPosition == position) {
                m_banner.Show ();
            } else {
                m_bannerPosition = position;
                LoadAdmobBanner ();
            }
        }
    }

    private void HideAdmobBanner () {
        if (m_banner != null) {
            m_banner.Hide ();
        }
    }

    /// <summary>
    /// Defers the callback by one frame.
    /// </summary>
    private IEnumerator WaitFrame (Action callback) {
        yield return null;
        if (callback != null) callback ();
    }
}
