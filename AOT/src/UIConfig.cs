/*
 * Settings screen. It switches between tabbed panels, mirrors the sound toggles from SoundManager,
 * stores the chosen control scheme, changes language and shows GDPR consent buttons. Start picks
 * the first panel from an optional "index" extra, syncs the toggles and highlight, and caches the
 * language list that ChangeLanguage(int) indexes. OnFocus refreshes the consent buttons, so after
 * the GDPR screen stacked by AcceptConsentButton is popped, the buttons match the stored consent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Multilanguage;

public class UIConfig : UIBase
{
    /// <summary>
    /// Panel shown at start unless the "index" extra overrides it; it also indexes m_optionsPanel,
    /// so it must be valid for both arrays.
    /// </summary>
    [SerializeField]
    private int m_panelDefault;

    /// <summary>
    /// Indexed in parallel with m_panels by ShowPanel: entry i is the tab item that goes with panel
    /// i.
    /// </summary>
    [SerializeField]
    private UIItemOption[] m_optionsPanel;
    [SerializeField]
    private GameObject[] m_panels;

    [SerializeField]
    private Toggle m_sfxToogle;
    [SerializeField]
    private Toggle m_musicToogle;

    [SerializeField]
    private GameObject m_EasyInput;
    [SerializeField]
    private GameObject m_NormalInput;

    [SerializeField]
    private GameObject m_AcceptConsentButton;
    [SerializeField]
    private GameObject m_RevokeConsentButton;

    /// <summary>
    /// Filled in Start; ChangeLanguage(int) reads it, so that overload only works once Start has
    /// run.
    /// </summary>
    private SystemLanguage[] m_languageSupported;

    protected override void Start()
    {
        base.Start();

        // The serialized value is the fallback when no "index" extra was passed, and the chosen
        // value is written back into the field.
        m_panelDefault = GetIntExtra("index", m_panelDefault);
        ShowPanel(m_panelDefault);

        m_sfxToogle.isOn = SoundManager.Instance.isSfxActive;
        m_musicToogle.isOn = SoundManager.Instance.isMusicActive;

        m_languageSupported = LanguageManager.GetLanguageSupported();

        UpdateBG(PlayerDataManager.Instance.inputType);
    }

    public override void OnFocus()
    {
        base.OnFocus();
        // Runs on every focus, including the return from the GDPR screen, so the Accept/Revoke
        // buttons follow the latest consent.
        UpdateConsentState();
    }

    public void LeaderboardButtonOnClick()
    {
        GPGSManager.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
    }

    public void AchievementButtonOnClick()
    {
        GPGSManager.Instance.ShowAchievementsUI();
    }

    public void ShareButtonOnClick()
    {
    }

    public void RateButtonOnClick()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.valnerio.terrorhunter");
    }

    public void ActiveInputEasy()
    {
        ChangeInput(eInputType.Easy);
    }

    public void ActiveInputNormal()
    {
        ChangeInput(eInputType.Normal);
    }

    private void ChangeInput(eInputType inputType)
    {
        // Picking the scheme already stored returns early, with no save and no redraw.
        if (PlayerDataManager.Instance.inputType == inputType)
        {
            return;
        }

        // The new scheme is saved before the highlight is redrawn, so the stored choice and the
        // screen agree.
        PlayerDataManager.Instance.inputType = inputType;
        PlayerDataManager.Instance.Save();
        UpdateBG(inputType);
    }

    private void UpdateBG(eInputType inputType)
    {
        switch (inputType)
        {
            // Both none and Pc hide both highlights; only Easy and Normal can be chosen from this
            // screen.
            case eInputType.none:
                m_EasyInput.SetActive(false);
                m_NormalInput.SetActive(false);
                break;
            case eInputType.Easy:
                m_EasyInput.SetActive(true);
                m_NormalInput.SetActive(false);
                break;
            case eInputType.Normal:
                m_EasyInput.SetActive(false);
                m_NormalInput.SetActive(true);
                break;
            case eInputType.Pc:
                m_EasyInput.SetActive(false);
                m_NormalInput.SetActive(false);
                break;
        }
    }

    public void ChangeMusicState(bool state)
    {
        SoundManager.Instance.isMusicActive = state;
    }

    public void ChangeSFXState(bool state)
    {
        SoundManager.Instance.isSfxActive = state;
    }

    public void ChangeLanguage()
    {
        SystemLanguage[] supportedLanguages = LanguageManager.GetLanguageSupported();
        SystemLanguage currentLanguage = LanguageManager.currentLanguage;

        // Stays 0 if the current language is not in the list, so the next pick is index 1, or 0
        // when the list holds one entry. The loop does not break, so with duplicates the last
        // match wins.
        int currentLanguageIndex = 0;

        for (int i = 0; i < supportedLanguages.Length; i++)
        {
            if (supportedLanguages[i] == currentLanguage)
            {
                currentLanguageIndex = i;
            }
        }

        // Cycles and wraps: with three languages and the current one at index 2, the next index is
        // 0; at index 0 it is 1.
        int nextIndex = currentLanguageIndex < supportedLanguages.Length - 1 ? currentLanguageIndex + 1 : 0;

        LanguageManager.SetLanguage(supportedLanguages[nextIndex]);
    }

    public void ChangeLanguage(int index)
    {
        // The index must fall inside the list cached in Start.
        LanguageManager.SetLanguage(m_languageSupported[index]);
    }

    public void ShowPanel(int index)
    {
        // Exactly one panel is active for an index inside the array.
        for (int i = 0; i < m_panels.Length; i++)
        {
            m_panels[i].SetActive(i == index);
        }

        m_optionsPanel[index].ActiveItem();
    }

    public override void OnCancel()
    {
        // Back is ignored while input is inactive.
        if (!inputActive)
        {
            return;
        }
        UIManager.Instance.BackUI(null);
    }

    #region GDPR

    /// <summary>
    /// Look the status and change the buttons states.
    /// </summary>
    private void UpdateConsentState()
    {
        // The consent buttons are optional; if either is unassigned, nothing is changed.
        if (m_AcceptConsentButton == null || m_RevokeConsentButton == null)
        {
            return;
        }

        // Outside the UE state both buttons are hidden. Inside it exactly one shows: Revoke when
        // consent is Accept, and Accept for any other state.
        if (GDPRManager.GetUeState() == GDPRManager.UeState.UE)
        {
            if (GDPRManager.GetGdprConsent() == GDPRManager.GdprState.Accept)
            {
                m_AcceptConsentButton.SetActive(false);
                m_RevokeConsentButton.SetActive(true);
            }
            else
            {
                m_AcceptConsentButton.SetActive(true);
                m_RevokeConsentButton.SetActive(false);
            }
        }
        else
        {
            m_AcceptConsentButton.SetActive(false);
            m_RevokeConsentButton.SetActive(false);
        }
    }

    /// <summary>
    /// Revoke GDPR
    /// </summary>
    public void RevokeConsentButton()
    {
        // No screen change follows a revoke, so OnFocus won't run; the refresh is done here
        // directly.
        GDPRManager.SetGdprConsent(GDPRManager.GdprState.Decline);

        UpdateConsentState();
    }

    /// <summary>
    /// Accept GDPR
    /// </summary>
    public void AcceptConsentButton()
    {
        // The GDPR screen reads both callbacks in its OnFocus. Each one pops back to this screen,
        // and this screen's OnFocus then updates the buttons.
        UIManager.Instance.StackUI(UIType.GDPR, false, new Dictionary<string, object>{
            {"ingore-auto-main-load", true },
            {"custom-accept-callback", new System.Action(() =>{
                UIManager.Instance.BackUI(null);
            }) },
            {"custom-back-callback", new System.Action(() =>{
                UIManager.Instance.BackUI(null);
            }) }
        });
    }

    #endregion

    public void PrivacyPolicyButtonOnClick()
    {
        // The privacy URL comes from remote config, not from the build.
        Application.OpenURL(RemoteConfigManager.Instance.GetString("privacy_policy_url"));
    }
}
