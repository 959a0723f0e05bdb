/*
 * Game-over screen. It shows the run's kills, coins, experience and time from AGameRules, shows a
 * banner ad, and offers restart or a return home, each behind an interstitial ad. The sceneLoaded
 * handler is attached only while the screen has focus; when the new scene loads it swaps in the
 * Ingame or MainMenu UI.
 */
using System;
using TH.DAO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UILose : UIBase
{
    [SerializeField]
    private TextMeshProUGUI m_enemiesKilled;
    [SerializeField]
    private TextMeshProUGUI m_coinsObtained;
    [SerializeField]
    private TextMeshProUGUI m_expObtained;
    [SerializeField]
    private TextMeshProUGUI m_gameTime;

    public override void OnFocus()
    {
        base.OnFocus();
        // Paired with the removal in OnLoseFocus, so the handler only acts on loads started from
        // this screen.
        SceneManager.sceneLoaded += SceneLoaded;

        AdsManager.Instance.ShowBanner();

        m_enemiesKilled.text = Singleton<AGameRules>.Instance.gameData.enemiesKilled.ToString();
        m_coinsObtained.text = Singleton<AGameRules>.Instance.gameData.coins.ToString();
        m_expObtained.text = Singleton<AGameRules>.Instance.gameData.experience.ToString();

        // Seconds become minutes and seconds: 125 s shows "02:05". The mm part is only the minutes
        // component, so 3700 s shows "01:40".
        TimeSpan ts = TimeSpan.FromSeconds(Singleton<AGameRules>.Instance.gameTime);
        m_gameTime.text = ts.ToString(@"mm\:ss");
    }

    public override void OnLoseFocus()
    {
        base.OnLoseFocus();
        SceneManager.sceneLoaded -= SceneLoaded;
    }

    public void RestartGameOnClick()
    {
        if (!inputActive)
        {
            return;
        }
        // Cleared before the ad, so further taps can't queue a second ad or scene load.
        inputActive = false;

        AdsManager.Instance.HideBanner();
        AdsManager.Instance.ShowInterstitialTime(() =>
        {
            var sceneToLoad = MapDataBase.Instance.GetMapSelected().sceneName;
            // Until the tutorial is done a restart goes to the tutorial scene, which SceneLoaded
            // also treats as a game scene.
            if (!PlayerDataManager.Instance.tutorialCompleted)
            {
                sceneToLoad = "tutorial01";
            }
            SceneManager.LoadScene(sceneToLoad);
        });
    }

    public override void OnCancel()
    {
        if (!inputActive)
        {
            return;
        }
        inputActive = false;

        // Leaves to the home scene; SceneLoaded then puts up the main menu.
        AdsManager.Instance.ShowInterstitialTime(() =>
        {
            SceneManager.LoadScene("2_Home");
        });
    }

    public void SceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        // Chooses the UI for the new scene; a restarted tutorial is a game scene too.
        if (scene.name.Equals(MapDataBase.Instance.GetMapSelected().sceneName) || scene.name.Equals("tutorial01"))
        {
            UIManager.Instance.ReplaceUI(UIType.Ingame);
        }
        else
        if (scene.name.Equals("2_Home"))
        {
            UIManager.Instance.ReplaceUI(UIType.MainMenu);
        }
    }
}
