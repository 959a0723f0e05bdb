/*
 * Exercises the game's outside services through the test host: ads and the rewarded video, the
 * no-coins screen, the checkers that hide or grey objects, the consent prompt and its web lookup,
 * remote config and cross-promotion, Play Games scores and achievements, and analytics gated by
 * consent. The game's web calls are redirected to a local HttpListener that Web starts per test
 * and Dispose closes, counting requests in m_hits. Restart wipes the host but keeps PlayerPrefs
 * and the redirect, so a test can boot again through Boot and see what the earlier run saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation.UnityAds;
using GooglePlayGames;
using StandIn;
using TH.DAO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : GameTest, IDisposable
{
    /// <summary>
    /// Only set in tests that call Web; Dispose closes it.
    /// </summary>
    HttpListener m_web;
    /// <summary>
    /// Written on the listener thread; the tests read it after a boot has finished.
    /// </summary>
    int m_hits;

    // A local web server answering a path with answer(path) (null = 404); the game's web calls go to it.
    void Web(Func<string, byte[]> answer)
    {
        // Port 0 lets the system pick a free port, which is read back and released for the
        // HttpListener to take.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        m_web = new HttpListener();
        m_web.Prefixes.Add(url + "/");
        m_web.Start();
        // Any URL the game opens keeps only its path, so answer sees paths such as "/getconfig".
        Host.WebRedirect = u => url + new Uri(u).AbsolutePath;
        // On its own thread (the game's tasks need the pool's), until the listener closes.
        new Thread(() =>
        {
            try
            {
                for (;;)
                {
                    // GetContext blocks until a request comes; once the listener closes it throws,
                    // and the empty catch ends the thread.
                    var c = m_web.GetContext();
                    m_hits++;
                    byte[] body = answer(c.Request.Url.AbsolutePath);
                    c.Response.StatusCode = body == null ? 404 : 200;
                    // An empty body is sent for a 404, since Close needs a byte array.
                    c.Response.Close(body ?? new byte[0], true);
                }
            }
            catch
            {
            }
        }) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
        if (m_web != null) m_web.Close();
    }

    // A restart: everything goes but PlayerPrefs and the web redirect.
    static void Restart()
    {
        // The redirect is kept across Reset, so later boots still reach the local server.
        var web = Host.WebRedirect;
        Host.Reset();
        Host.WebRedirect = web;
        Content.Register();
    }

    // Boots to the consent prompt or the menu; built runs once "1_Load" is built, before it starts.
    static UIBase Boot(Action built = null)
    {
        SceneManagerLoad("1_Load");
        // Runs after the scene is built and before polling starts, so a test can change objects
        // before their start runs.
        if (built != null) built();
        RunUntil(() => Screen<UIMainMenu>() != null || Screen<UIGdpr>() != null, 300f);
        // The consent screen is preferred when both are present.
        return (UIBase)Screen<UIGdpr>() ?? Screen<UIMainMenu>();
    }

    static GameObject Child(Component c, string path)
    {
        // Throws if the path does not exist under the component.
        return c.transform.Find(path).gameObject;
    }

    // Enables the checker again (it checks on enable): is its object shown, is it greyed and blocked.
    static string Check(Behaviour checker, GameObject target)
    {
        // Turning the object off and on makes the checker run its enable-time check.
        checker.gameObject.SetActive(false);
        checker.gameObject.SetActive(true);
        var g = target.GetComponentsInChildren<Graphic>(true);
        // "True False" means shown and not greyed; greyed means every Graphic below, inactive ones
        // too, has a material and ignores raycasts.
        return target.activeSelf + " " + g.All(x => x.material != null && !x.raycastTarget);
    }

    [Fact]
    public void AdsLoadShowAndKeepTheRemovedChoice()
    {
        SceneManagerLoad("1_Load");
        var ads = AdsManager.Instance;
        // Set far above 120 s, so the 120 s gating seen below cannot come from this field.
        Host.SetField(ads, "m_interstitialTime", 1000f);
        ads.SetGDPRConsent(true);
        // Consent reaches Unity Ads only once booting has gone on.
        Assert.Null(UnityAds.gdprConsent);
        BootToMenu();
        Host.Frame();
        Assert.True(UnityAds.gdprConsent);
        var banner = BannerView.last;
        Assert.True(banner.visible && banner.position == AdPosition.TopRight);
        ads.HideBanner();
        Assert.False(banner.visible);
        ads.ShowBanner(AdPosition.TopRight);
        // Showing at the same position reuses the same banner.
        Assert.True(banner.visible && BannerView.last == banner);
        ads.ShowBanner(AdPosition.Bottom);
        // A new position hides the old banner and makes a new one.
        Assert.True(!banner.visible && BannerView.last.visible && BannerView.last.position == AdPosition.Bottom);

        // The remote timer (120 s) gates the interstitial, whatever the frame rate.
        var interstitial = InterstitialAd.last;
        int closed = 0;
        // Too early: the callback still runs, but the ad is not shown, so no replacement
        // interstitial is loaded.
        ads.ShowInterstitialTime(() => closed++);
        Assert.True(closed == 1 && InterstitialAd.last == interstitial);
        Host.Run(120f, 0.5f);
        ads.ShowInterstitialTime(() => closed++);
        Assert.True(closed == 2 && InterstitialAd.last != interstitial);
        // Consent changed twice mid-interval starts no other timer: nothing is due until 120 s after the last.
        Host.Run(60f, 0.5f);
        ads.SetGDPRConsent(false);
        ads.SetGDPRConsent(true);
        // Taken after the consent changes, which may load a new interstitial.
        interstitial = InterstitialAd.last;
        // 60 + 59 = 119 s since the last show, short of 120, so it must not show.
        Host.Run(59f, 0.5f);
        ads.ShowInterstitialTime(() => closed++);
        Assert.True(closed == 3 && InterstitialAd.last == interstitial);

        bool? rewarded = null;
        ads.ShowRewardedVideo(ok => rewarded = ok);
        // The rewarded video finishes, reports true and stays available.
        Assert.True(rewarded.Value && ads.IsRewardVideoAvailable());

        // Removing ads hides the banner; after a restart the choice is kept, no banner or
        // interstitial is made, and rewarded video stays available.
        ads.RemoveAds(true);
        Assert.False(BannerView.last.visible);
        Restart();
        SceneManagerLoad("1_Load");
        Host.Frame();
        ads = AdsManager.Instance;
        Assert.True(ads.isAdsRemoved && ads.IsRewardVideoAvailable());
        Assert.True(BannerView.last == null && InterstitialAd.last == null);
    }

    [Fact]
    public void NoCoinsRewardsTheVideoOrReportsItsFailure()
    {
        BootToMenu();
        var coins = PlayerDataManager.Instance.itemsData.GetData(Content.Coins);
        float start = coins.stock;
        UIManager.Instance.StackUI(UIType.NoCoins);
        Screen<UINoCoins>().RewardAdsButtonOnClick();
        Host.Frame();
        // The video pays 200 coins.
        Assert.Equal(start + 200f, coins.stock);
        // Saved at once, with one decimal: a start of 1000 is stored as "stock":1200.0.
        Assert.Contains("\"stock\":" + (start + 200f).ToString("0.0"), PlayerPrefs.GetString("items_data"));
        Assert.True(Screen<UINoCoins>() == null && Screen<UICoinsEarned>() != null);
        Assert.Equal("Coins earned|You earned 200 coins!", Text(Screen<UICoinsEarned>(), "Title") + "|" + Text(Screen<UICoinsEarned>(), "Description"));

        Screen<UICoinsEarned>().AcceptButtonOnClick();
        // A video not watched to the end fails and pays nothing.
        RewardBasedVideoAd.Instance.watchedToEnd = false;
        UIManager.Instance.StackUI(UIType.NoCoins);
        Screen<UINoCoins>().RewardAdsButtonOnClick();
        Host.Frame();
        var popup = Screen<UIAcceptGeneric>();
        Assert.Equal("Error|The video could not be played. Try again later.", Text(popup, "Title") + "|" + Text(popup, "Description"));
        Assert.Equal(start + 200f, coins.stock);

        popup.OnCancel();
        UIManager.Instance.StackUI(UIType.NoCoins);
        Screen<UINoCoins>().StoreButtonOnClick();
        Host.Frame();
        var pre = Screen<UIPreGame>();
        // The store button opens the pre-game screen on its shop panel: of its first five children
        // only Shop is active.
        Assert.Equal("Shop", pre.transform.Cast<Transform>().Take(5).Single(t => t.gameObject.activeSelf).name);
    }

    [Fact]
    public void CheckersHideOrGreyTheirObjectWithoutVideoOrPurchases()
    {
        BootToMenu();
        UIManager.Instance.StackUI(UIType.NoCoins);
        var noCoins = Screen<UINoCoins>();
        var rewarded = noCoins.GetComponentInChildren<RewardedChecked>();
        var button = Child(noCoins, "RewardAdsButton");
        // With a video loaded, the button is shown and not greyed.
        Assert.Equal("True False", Check(rewarded, button));
        // With no fill, a show attempt leaves no video, and the checker hides the button.
        RewardBasedVideoAd.Instance.fills = false;
        AdsManager.Instance.ShowRewardedVideo(null);
        Assert.Equal("False False", Check(rewarded, button));
        // Switched to greying instead of hiding; the button is turned on again so only the greying
        // shows.
        Host.SetField(rewarded, "m_ObjectActive", false);
        Host.SetField(rewarded, "m_ColorActive", true);
        button.SetActive(true);
        Assert.Equal("True True", Check(rewarded, button));
        RewardBasedVideoAd.Instance.fills = true;
        // With fill back, a consent change loads a video again.
        AdsManager.Instance.SetGDPRConsent(false);
        Assert.Equal("True False", Check(rewarded, button));

        // Panel 2 is the one holding Shop/Packs.
        UIManager.Instance.ReplaceUI(UIType.PreGame, new Dictionary<string, object> { { "panel_to_show", 2 } });
        var pre = Screen<UIPreGame>();
        var iap = pre.GetComponentInChildren<IAPChecked>();
        var packs = Child(pre, "Shop/Packs");
        Assert.Equal("True False", Check(iap, packs));
        // Remote config turning off purchases hides or greys the packs, as for the video.
        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object> { { "iap_enable", false } });
        Assert.Equal("False False", Check(iap, packs));
        Host.SetField(iap, "m_ObjectActive", false);
        Host.SetField(iap, "m_ColorActive", true);
        packs.SetActive(true);
        Assert.Equal("True True", Check(iap, packs));
        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object> { { "iap_enable", true } });
        Assert.Equal("True False", Check(iap, packs));
    }

    [Fact]
    public void ConsentAsksTheWebOnceThenKeepsTheAnswer()
    {
        string answer = "true";
        // answer is read on each request, so changing it later changes the server's reply.
        Web(p => Encoding.UTF8.GetBytes(answer));
        var gdpr = Assert.IsType<UIGdpr>(Boot());
        // One web request; ue_state 1 marks the player inside the region, and with no consent
        // stored the prompt shows.
        Assert.True(m_hits == 1 && PlayerPrefs.GetInt("ue_state") == 1 && !PlayerPrefs.HasKey("isgdrpconsent_state"));
        gdpr.PrivacyPolicyButtonOnClick();
        Assert.Equal("https://example.com/privacy", Host.OpenedUrls.Single());
        gdpr.AcceptButtonOnClick();
        RunUntil(() => Screen<UIMainMenu>() != null);
        // Accepting stores 1 and passes consent to Unity Ads.
        Assert.True(PlayerPrefs.GetInt("isgdrpconsent_state") == 1 && UnityAds.gdprConsent == true);

        Restart();
        // A stored consent skips the prompt.
        Assert.IsType<UIMainMenu>(Boot());
        PlayerPrefs.DeleteKey("isgdrpconsent_state");
        Restart();
        Assert.IsType<UIGdpr>(Boot());
        // ue_state is kept, so asking again needs no new web request.
        Assert.Equal(1, m_hits);

        // Outside the region: accepted, no prompt.
        PlayerPrefs.DeleteAll();
        answer = "false";
        Restart();
        Assert.IsType<UIMainMenu>(Boot());
        Assert.True(m_hits == 2 && PlayerPrefs.GetInt("ue_state") == 2 && PlayerPrefs.GetInt("isgdrpconsent_state") == 1 && UnityAds.gdprConsent == true);

        // Offline: asked, nothing stored.
        PlayerPrefs.DeleteAll();
        // Nothing listens on port 1, so the lookup fails.
        Host.WebRedirect = u => "http://127.0.0.1:1/";
        Restart();
        Assert.IsType<UIGdpr>(Boot());
        // The failed lookup stores nothing, so the next boot asks the web again.
        Assert.False(PlayerPrefs.HasKey("ue_state"));
    }

    [Fact]
    public void ConfigOffersAcceptOrRevokeInTheRegion()
    {
        PlayerPrefs.SetInt("ue_state", 1);
        var menu = BootToMenu();
        Host.Frame();
        menu.ConfigButtonOnClick();
        var config = Screen<UIConfig>();
        Func<string> buttons = () => Child(config, "General/AcceptConsentButton").activeSelf + " " + Child(config, "General/RevokeConsentButton").activeSelf;
        // Only the revoke button is offered.
        Assert.Equal("False True", buttons());
        config.RevokeConsentButton();
        // Revoking stores 2, turns Unity Ads consent off and swaps the buttons.
        Assert.True(PlayerPrefs.GetInt("isgdrpconsent_state") == 2 && UnityAds.gdprConsent == false);
        Assert.Equal("True False", buttons());
        config.AcceptConsentButton();
        // Accepting goes through the consent prompt again.
        Screen<UIGdpr>().AcceptButtonOnClick();
        Host.Frame();
        Assert.True(Screen<UIGdpr>() == null && PlayerPrefs.GetInt("isgdrpconsent_state") == 1 && UnityAds.gdprConsent == true);
        Assert.Equal("False True", buttons());
        config.PrivacyPolicyButtonOnClick();
        Assert.Equal("https://example.com/privacy", Host.OpenedUrls.Last());

        // Outside the region, neither button shows once the screen is opened again.
        PlayerPrefs.SetInt("ue_state", 2);
        config.OnCancel();
        Screen<UIMainMenu>().ConfigButtonOnClick();
        Host.Frame();
        config = Screen<UIConfig>();
        Assert.Equal("False False", buttons());
    }

    [Fact]
    public void CrossPromotionShowsAPromotionWhoseIconCame()
    {
        bool icons = false;
        byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
        // The icon is served only once icons is set; the consent lookup answers false so boot
        // reaches the menu, and every other path gets a 404.
        Web(p => p == "/a.png" && icons ? png : p.StartsWith("/getconfig") ? Encoding.UTF8.GetBytes("false") : null);
        const string json = "{\"promotions\":[{\"iconUrl\":\"http://c/a.png\",\"url\":\"https://a.test\"},{\"iconUrl\":\"http://c/b.png\",\"url\":\"https://b.test\"}]}";
        // Replaces the remote string data before "1_Load" starts, so the promotion list is this
        // JSON.
        Action promote = () => Host.SetField(RemoteConfigManager.Instance, "m_stringRemoteData",
            new[] { new RemoteConfigManager.StringData { key = "promotion_urls", defaultValue = json } });
        var menu = Assert.IsType<UIMainMenu>(Boot(promote));
        var rc = RemoteConfigManager.Instance;
        // The remote defaults in force: purchases on and an interstitial timer of 120 s.
        Assert.True(rc.GetBool("iap_enable") && rc.GetDouble("timer_interstitial_gameover") == 120.0 && rc.GetString("promotion_urls") == json);
        var panel = menu.GetComponentInChildren<CrossPromotionPanel>();
        Host.Run(3f, 0.1f);
        Assert.Empty(Host.Errors);
        // With no icon downloaded, no promotion shows and the click opens nothing.
        Assert.Empty(panel.GetComponent<Animator>().triggers);
        panel.DownloadPromotionOnClick();
        Assert.Empty(Host.OpenedUrls);

        icons = true;
        Restart();
        menu = Assert.IsType<UIMainMenu>(Boot(promote));
        panel = menu.GetComponentInChildren<CrossPromotionPanel>();
        // With the icons served, the first promotion shows with the downloaded image, 1 pixel
        // wide.
        RunUntil(() => panel.GetComponent<Animator>().triggers.Contains("show"), 300f);
        Assert.Equal(1, Child(panel, "Icon").GetComponent<Image>().sprite.texture.width);
        panel.DownloadPromotionOnClick();
        Assert.Equal("https://a.test", Host.OpenedUrls.Single());
    }

    [Fact]
    public void PlayGamesSignsInReportsAndAdvancesAchievements()
    {
        SceneManagerLoad("1_Load");
        PlayerPrefs.SetInt("number_enemies_killed", 7);
        // Before sign-in, showing a leaderboard still reports the saved kill count as the score.
        GPGSManager.Instance.ShowLeaderboardUI("board");
        Assert.Equal(7, PlayGamesPlatform.Instance.scores["YOUR_LEADERBOARD_ID"]);

        Restart();
        var menu = BootToMenu();
        var play = PlayGamesPlatform.Instance;
        Assert.True(GPGSManager.Instance.authenticated);
        menu.GooglePlayConfigButtonOnClick();
        Host.Frame();
        var config = Screen<UIConfig>();
        Assert.True(Child(config, "GooglePlay").activeSelf);
        PlayerPrefs.SetInt("number_enemies_killed", 42);
        config.LeaderboardButtonOnClick();
        config.AchievementButtonOnClick();
        // The leaderboard reports the kill count saved at the time of the click.
        Assert.Equal(42, play.scores["YOUR_LEADERBOARD_ID"]);

        // Three enemy deaths read the saved kill counts 0, 25 and 150, giving achievement A one
        // increment and B two.
        foreach (int killed in new[] { 0, 25, 150 })
        {
            PlayerPrefs.SetInt("number_enemies_killed", killed);
            UnityEngine.Object.Instantiate(EnemyDataBase.Instance.GetDataById(11000).enemy).ReciveDamage(1e6f);
        }
        Assert.True(play.increments["YOUR_ACHIEVEMENT_ID_A"] == 1 && play.increments["YOUR_ACHIEVEMENT_ID_B"] == 2);

        // Two horde ends: the survive count set to 10 becomes 11, A is unlocked at 100 and C is
        // incremented once.
        Messenger.Broadcast(EventID.InGameEvent.hordefinished);
        PlayerPrefs.SetInt("number_hordes_survive", 10);
        Messenger.Broadcast(EventID.InGameEvent.hordefinished);
        Assert.True(play.achievements["YOUR_ACHIEVEMENT_ID_A"] == 100 && play.increments["YOUR_ACHIEVEMENT_ID_C"] == 1);
        Assert.Equal(11, PlayerPrefs.GetInt("number_hordes_survive"));

        // Coins do not unlock D; the rifle does.
        PlayerDataManager.Instance.itemsData.AddStock(Content.Coins, 1f);
        Assert.False(play.achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_D"));
        PlayerDataManager.Instance.itemsData.AddStock(Content.Rifle, 1f);
        Assert.Equal(100, play.achievements["YOUR_ACHIEVEMENT_ID_D"]);
    }

    [Fact]
    public void AnalyticsSendsOnlyWhileConsentIsGiven()
    {
        SceneManagerLoad("1_Load");
        var analytics = AnalyticsManager.Instance;
        // Dropped: analytics is not initialized yet.
        analytics.LogEvent("before");
        analytics.Initialized(true);
        analytics.LogEvent("game", "level", "1");
        analytics.SetGdprConsent(false);
        analytics.LogEvent("revoked");
        analytics.SetGdprConsent(true);
        analytics.LogEvent("again");
        // Events come out as the name followed by key=value, and only while consent is given.
        Assert.Equal(new[] { "game level=1", "again" }, FirebaseAnalytics.events);
    }
}
