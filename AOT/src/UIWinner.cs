/*
 * Fills in the end-of-game results from AGameRules.Instance when the screen gains focus. It offers
 * a replay of the selected map or a return to the home scene, each after an interstitial ad. The
 * scene-loaded handler is attached on focus, detached on losing focus, and picks the next UI by
 * the loaded scene's name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class UIWinner : UIBase
{
    [SerializeField]
    private TextMeshProUGUI m_enemiesKilled;

    [SerializeField]
    private TextMeshProUGUI m_coinsObtained;

    [SerializeField]
    private TextMeshProUGUI m_expObtained;

    [SerializeField]
    private TextMeshProUGUI m_gameTime;

    public override void OnFocus ()
    {
        base.OnFocus();

        // Paired with the removal in OnLoseFocus, so the handler is attached once for each focus
        // period.
        SceneManager.sceneLoaded += SceneLoaded;

        AdsManager.Instance.ShowBanner();
        
        m_enemiesKilled.text = AGameRules.Instance.gameData.enemiesKilled.ToString();
        m_coinsObtained.text = AGameRules.Instance.gameData.coins.ToString();
        m_expObtained.text = AGameRules.Instance.gameData.experience.ToString();

        // gameTime is read as seconds, and mm shows only the minutes component, so 125 s gives
        // 02:05 and 3725 s also gives 02:05.
        var timeSpan = System.TimeSpan.FromSeconds(AGameRules.Instance.gameTime);
        m_gameTime.text = timeSpan.ToString(@"mm\:ss");
    }

    public override void OnLoseFocus()
    {
        base.OnLoseFocus();

        SceneManager.sceneLoaded -= SceneLoaded;
    }

    public void RestartGameOnClick()
    {
        // Clearing inputActive keeps a second press from starting another ad and scene load.
        if (!inputActive) return;
        inputActive = false;

        AdsManager.Instance.HideBanner();
        AdsManager.Instance.ShowInterstitialTime(() => {
            SceneManager.LoadScene(ScriptableObjectSingleton<TH.DAO.MapDataBase>.Instance.GetMapSelected().sceneName);
        });
    }

    public override void OnCancel()
    {
        if (!inputActive) return;
        inputActive = false;

        AdsManager.Instance.ShowInterstitialTime(() => {
            SceneManager.LoadScene("2_Home");
        });
    }

    public void SceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        if (scene.name.Equals(ScriptableObjectSingleton<TH.DAO.MapDataBase>.Instance.GetMapSelected().sceneName))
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
