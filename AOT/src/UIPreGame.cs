/*
 * Pre-game menu with tabbed panels. Play checks the control scheme: if none is set, it stacks
 * SelectControl with PlayGame as its close callback. PlayGame stacks the loading screen and loads
 * the map one second later. While focused, the sceneLoaded handler swaps in the Ingame UI on any
 * scene load.
 */
using System.Collections.Generic;
using TH.DAO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIPreGame : UIBase
{
    [SerializeField]
    private int m_panelDefault;

    [SerializeField]
    private GameObject[] m_panels;

    /// <summary>
    /// True from the first focus until focus is lost; used to keep the current tab instead of
    /// resetting it.
    /// </summary>
    private bool m_WasActive;

    public override void OnFocus()
    {
        base.OnFocus();
        // Focus comes back each time a screen stacked over this one closes, so the handler is
        // removed first and never added twice.
        SceneManager.sceneLoaded -= SceneLoaded;
        SceneManager.sceneLoaded += SceneLoaded;

        int panelToShow = GetIntExtra("panel_to_show", m_panelDefault);
        
        // First focus shows panelToShow. A later focus with no extra equals the default and keeps
        // the current tab; an extra such as 2 from UINoCoins, with default 0, still switches.
        if (!m_WasActive || panelToShow != m_panelDefault)
        {
            m_WasActive = true;
            ShowPanel(panelToShow);
        }
    }

    public override void OnLoseFocus()
    {
        base.OnLoseFocus();
        SceneManager.sceneLoaded -= SceneLoaded;
        m_WasActive = false;
    }

    public void PlayButtonOnClick()
    {
        if (PlayerDataManager.Instance.inputType == eInputType.none)
        {
            // PlayGame is passed as the close callback, so play goes on once a scheme is picked.
            Dictionary<string, object> dictionary = new Dictionary<string, object> { { "closeCallback", new System.Action(PlayGame) } };
            UIManager.Instance.StackUI(UIType.SelectControl, false, dictionary);
        }
        else
        {
            PlayGame();
        }
    }

    private void PlayGame()
    {
        AdsManager.Instance.HideBanner();
        SoundManager.Instance.PlayMusicIngame();
        UIManager.Instance.StackUI(UIType.Loading);
        string mapName = MapDataBase.Instance.GetMapSelected().sceneName;
        if (!PlayerDataManager.Instance.tutorialCompleted)
        {
            // Until the tutorial is done, Play always loads the tutorial scene.
            mapName = "tutorial01";
        }
        
        // The one-second wait comes after the loading screen is stacked, so that screen is up
        // before the load starts.
        this.WaitSecondsRealTimeCoroutine(1f, () =>
        {
            SceneManager.LoadScene(mapName);
        });
    }

    public void ShowPanel(int index)
    {
        for (int i = 0; i < m_panels.Length; i++)
        {
            m_panels[i].SetActive(i == index);
        }
    }

    public void ConfigButtonOnClick()
    {
        UIManager.Instance.StackUI(UIType.Config, false);
    }

    public void SceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        // The scene name is not checked: any load while this screen has focus brings up the Ingame
        // UI.
        UIManager.Instance.ReplaceUI(UIType.Ingame);
    }

    public override void OnCancel()
    {
        // Back replaces this screen with the main menu instead of popping it.
        UIManager.Instance.ReplaceUI(UIType.MainMenu);
    }
}
