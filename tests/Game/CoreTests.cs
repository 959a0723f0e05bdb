/*
 * Drives the whole game through the StandIn host: each test boots the "1_Load" scene with
 * Content's registered data, advances time with Host.Frame, Host.Run or RunUntil, and presses keys
 * through Key. It then reads the open screens with Screen<T> and checks them against game state,
 * PlayerPrefs and Host.Errors. Restart wipes the run but keeps PlayerPrefs, so a second boot shows
 * what the first run stored, such as consent, sound toggles or the rate-popup answer. Call order
 * matters: a click that opens or closes a screen usually needs a Host.Frame before the next
 * Screen<T> lookup sees the change.
 */
using Multilanguage;
using StandIn;
using TH.Character.Player;
using TH.DAO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The screen stack, focus, Escape, language, sound, pause and exit, and the boot, home and pre-game screens, through Content.
public class CoreTests : GameTest
{
    [Fact]
    public void FirstStartFillsBarAsksConsentThenNextStartGoesToMenu()
    {
        SceneManagerLoad("1_Load");
        var bar = Object.FindObjectOfType<UIMainLoad>().GetComponentInChildren<Slider>();
        float filled = 0f;
        // The slider is sampled only while the active scene is not yet "2_Home", so filled keeps
        // the last load-bar value before the home scene takes over; the loop ends once the consent
        // screen exists.
        RunUntil(() => { if (SceneManager.GetActiveScene().name != "2_Home") filled = bar.value; return Screen<UIGdpr>() != null; });
        Assert.True(filled >= 1f);
        // Both services are ready before consent is asked, and the main menu is held back until
        // the prompt is answered.
        Assert.True(AdsManager.Instance.initialized && GPGSManager.Instance.authenticated);
        Assert.Null(Screen<UIMainMenu>());

        Screen<UIGdpr>().AcceptButtonOnClick();
        // One frame lets the consent screen close and the main menu open in its place.
        Host.Frame();
        Assert.Equal(GDPRManager.GdprState.Accept, GDPRManager.GetGdprConsent());
        Assert.Null(Screen<UIGdpr>());
        Assert.NotNull(Screen<UIMainMenu>());
        var player = GameObject.FindWithTag("Player").GetComponent<PlayerControl>();
        // The menu places the equipped character under the spawn point, matched by id against the
        // saved data.
        Assert.Same(GameObject.FindWithTag("PointSpawnPlayer").transform, player.transform.parent);
        Assert.Equal(PlayerDataManager.Instance.charactersData.GetCharacterEquipped().id, player.id);

        // Only PlayerPrefs survive the restart, so the stored Accept alone is what skips the
        // prompt.
        Restart();
        Assert.Null(Screen<UIGdpr>());
        Assert.NotNull(Screen<UIMainMenu>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RatePopupOpensOnceAfterThreeGames()
    {
        // The rate popup reads "number_games" at boot, so the count is written before each start;
        // at 2 it stays closed.
        PlayerPrefs.SetInt("number_games", 2);
        BootToMenu();
        Assert.Null(Screen<UIRatePopup>());

        PlayerPrefs.SetInt("number_games", 3);
        Restart();
        // At 3 the popup opens on boot; Later closes it after a frame and input focus returns to
        // the menu.
        Screen<UIRatePopup>().LaterButtonOnClick();
        Host.Frame();
        Assert.Null(Screen<UIRatePopup>());
        Assert.True(Screen<UIMainMenu>().inputActive);

        // The count is still 3, yet the popup stays closed, so the earlier answer is kept in
        // PlayerPrefs.
        Restart();
        Assert.Null(Screen<UIRatePopup>());
    }

    [Fact]
    public void ExitOrEscapeOpensExitPopupAndYesQuitsAfterInterstitial()
    {
        BootToMenu().ExitButtonOnClick();
        Host.Frame();
        // The first Escape closes the popup the exit button opened; the second opens it again from
        // the menu.
        Key(KeyCode.Escape);
        Assert.Null(Screen<UIExitGamePopup>());
        Key(KeyCode.Escape);
        // The current interstitial is kept to compare against after Yes.
        var ad = GoogleMobileAds.Api.InterstitialAd.last;
        Assert.False(Host.QuitRequested);
        Screen<UIExitGamePopup>().YesButtonOnClick();
        // The interstitial was shown and closed (closing loads the next one), then the game quit.
        Assert.NotSame(ad, GoogleMobileAds.Api.InterstitialAd.last);
        Assert.True(Host.QuitRequested);

        // With no interstitial id there is no ad to show: the game quits a frame later.
        Restart(() => Host.SetField(AdsManager.Instance, "m_interstitialId", ""));
        Screen<UIMainMenu>().ExitButtonOnClick();
        Screen<UIExitGamePopup>().YesButtonOnClick();
        // With no ad to wait for, the quit lands on the next frame.
        Host.Frame();
        Assert.True(Host.QuitRequested);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PreGameSelectionThenPlayAsksControlsAndLoadsTutorial()
    {
        BootToMenu().HordeGameButtonOnClick();
        Host.Frame();
        Assert.Null(Screen<UIMainMenu>());
        var ready = Screen<UIPreGame>().GetComponentInChildren<UIReady>();
        // Index 2 selects GameDifficultyType.Hard, and one Next from the first map selects
        // "Desert" whose scene is "map02".
        ready.SelectDifOnClick(2);
        ready.NextMapButtonOnClick();
        Assert.Equal(GameDifficultyType.Hard, PlayerDataManager.Instance.gameDifficulty);
        // Only the chosen difficulty's check mark reads back; the unchosen ones give null.
        Assert.Equal("[HardCheck]", Text(ready, "HardCheck"));
        Assert.Null(Text(ready, "EasyCheck"));
        Assert.Equal("Desert", Text(ready, "MapName"));
        Assert.Equal("map02", MapDataBase.Instance.GetMapSelected().sceneName);
        // Escape goes back to the menu, which keeps the character it placed.
        Key(KeyCode.Escape);
        // Going back reuses the character already placed, so only one PlayerControl exists.
        Assert.Single(Object.FindObjectsOfType<PlayerControl>());
        Screen<UIMainMenu>().HordeGameButtonOnClick();
        Host.Frame();

        Screen<UIPreGame>().PlayButtonOnClick();
        // Two seconds in 0.1 s steps lets the loading screen finish; the control prompt follows
        // because the tutorial is not yet done.
        Host.Run(2f, 0.1f);
        Assert.Null(Screen<UILoading>());
        Screen<UISelectControl>().ActiveInputEasy();
        Screen<UISelectControl>().Accept();
        RunUntil(() => Screen<UIIngame>() != null);
        // A first game with the tutorial pending loads "tutorial01" instead of the chosen map.
        Assert.Equal("tutorial01", SceneManager.GetActiveScene().name);
        Assert.Equal(eInputType.Easy, PlayerDataManager.Instance.inputType);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PreGameFocusedAgainUnderAClosedPopupReplacesTheScreensOnceAfterALoad()
    {
        BootToMenu().HordeGameButtonOnClick();
        Host.Frame();
        Screen<UIPreGame>().ConfigButtonOnClick();
        Screen<UIConfig>().OnCancel();
        Host.Frame();
        Screen<UIPreGame>().PlayButtonOnClick();
        Screen<UISelectControl>().ActiveInputEasy();
        Screen<UISelectControl>().Accept();
        RunUntil(() => Screen<UIIngame>() != null);
        Screen<UIIngame>().OnCancel();
        Screen<UIPause>().MainMenuButtonOnClick();
        RunUntil(() => Screen<UIMainMenu>() != null);
        Host.Run(1f, 0.1f);
        // After the trip through config, play, pause and back, only the main menu is left; no
        // screen is duplicated or left over.
        Assert.Single(Object.FindObjectsOfType<UIBase>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PauseFreezesGameAndContinueOrEscapeRestores()
    {
        BootToMenu();
        // With an input type set and the tutorial completed, Play skips the control prompt and
        // loads the chosen map directly.
        PlayerDataManager.Instance.inputType = eInputType.Easy;
        PlayerDataManager.Instance.tutorialCompleted = true;
        Screen<UIMainMenu>().HordeGameButtonOnClick();
        Host.Frame();
        // From the first map, Last wraps around to the second one, "map02".
        Screen<UIPreGame>().GetComponentInChildren<UIReady>().LastMapButtonOnClick();
        Screen<UIPreGame>().PlayButtonOnClick();
        Assert.Null(Screen<UISelectControl>());
        RunUntil(() => Screen<UIIngame>() != null);
        Assert.Equal("map02", SceneManager.GetActiveScene().name);
        var game = Screen<UIIngame>();

        // Escape in game opens pause: time scale goes to 0, the in-game screen is hidden and the
        // music stops.
        Key(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(game.gameObject.activeSelf || Music().isPlaying);
        Screen<UIPause>().ContinueButtonOnClick();
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(game.gameObject.activeSelf && game.inputActive && Music().isPlaying);

        // Options hides the pause screen; Escape closes them in turn.
        Key(KeyCode.Escape);
        Screen<UIPause>().OptionsButtonOnClick();
        Host.Frame();
        Assert.Null(Screen<UIPause>());
        // Each Escape closes only the top screen: first config, which restores focus to pause,
        // then pause, which restores time.
        Key(KeyCode.Escape);
        Assert.Null(Screen<UIConfig>());
        Assert.True(Screen<UIPause>().inputActive);
        Assert.Equal(0f, Time.timeScale);
        Key(KeyCode.Escape);
        Assert.Null(Screen<UIPause>());
        Assert.Equal(1f, Time.timeScale);

        Key(KeyCode.Escape);
        Screen<UIPause>().MainMenuButtonOnClick();
        RunUntil(() => Screen<UIMainMenu>() != null);
        // Leaving to the main menu from pause restores normal time.
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ConfigOverMenuSoundTogglesSurviveRestart()
    {
        var menu = BootToMenu();
        menu.ConfigButtonOnClick();
        Host.Frame();
        // Stacked without hiding: the menu stays shown and keeps its focus state.
        Assert.True(menu.gameObject.activeSelf && menu.inputActive && Screen<UIConfig>().inputActive);
        // Setting a toggle writes straight through to SoundManager; music is turned off by muting
        // its source.
        Toggle("Sfx").isOn = false;
        Toggle("Music").isOn = false;
        Assert.False(SoundManager.Instance.isSfxActive);
        Assert.True(Music().mute);
        // The same Escape that closes config does not reach the menu underneath, so no exit popup
        // opens.
        Key(KeyCode.Escape);
        Assert.Null(Screen<UIConfig>());
        Assert.Null(Screen<UIExitGamePopup>());

        // Both sound settings and the toggles' shown state come back after a restart.
        Restart();
        Assert.False(SoundManager.Instance.isSfxActive);
        Assert.True(Music().mute);
        Screen<UIMainMenu>().ConfigButtonOnClick();
        Host.Frame();
        Assert.False(Toggle("Sfx").isOn || Toggle("Music").isOn);
    }

    [Fact]
    public void ConfigLanguageCyclesTextsOnScreen()
    {
        BootToMenu().ConfigButtonOnClick();
        Host.Frame();
        var config = Screen<UIConfig>();
        Assert.Equal("English", Text(config, "Language"));
        // The language cycles between two entries, and LanguageManager returns texts in the
        // current one.
        config.ChangeLanguage();
        Assert.Equal("Español", Text(config, "Language"));
        Assert.Equal("¡Bienvenido!", LanguageManager.GetText("global_welcome_terror_hunter_lbl"));
        config.ChangeLanguage();
        Assert.Equal("English", Text(config, "Language"));
        Assert.Equal("Welcome!", LanguageManager.GetText("global_welcome_terror_hunter_lbl"));
    }

    static Toggle Toggle(string name)
    {
        // GameObject.Find only returns active objects, so this works only while the config screen
        // is shown.
        return GameObject.Find(name).GetComponent<Toggle>();
    }

    static AudioSource Music()
    {
        // The music source is the first AudioSource on the SoundManager object.
        return SoundManager.Instance.GetComponents<AudioSource>()[0];
    }

    // A restart: everything goes but PlayerPrefs; boots to the main menu or the consent prompt (built runs once "1_Load" is built).
    static void Restart(System.Action built = null)
    {
        Host.Reset();
        // Every web request is redirected to one fixed local address so no test reaches the
        // network.
        Host.WebRedirect = url => "http://127.0.0.1:1/";
        Content.Register();
        SceneManagerLoad("1_Load");
        if (built != null) built();
        // A restart ends at either the main menu or the consent prompt, depending on what
        // PlayerPrefs hold.
        RunUntil(() => Screen<UIMainMenu>() != null || Screen<UIGdpr>() != null);
        Host.Frame();
    }

    static void Key(KeyCode key)
    {
        // The key is held for one frame and released for one, so a key-down check fires exactly
        // once per call.
        Host.SetKey(key, true);
        Host.Frame();
        Host.SetKey(key, false);
        Host.Frame();
    }
}
