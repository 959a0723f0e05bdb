/*
 * Runs a screen for choosing between Easy and Normal controls. It saves the choice to
 * PlayerDataManager and shows the graphic for the current choice. An optional "closeCallback"
 * action, read from the screen's extras on focus, runs when the screen loses focus, but only if
 * some input type is set.
 */
using System;
using TMPro;
using UnityEngine;

public class UISelectControl : UIBase {
    System.Action callback;

    [SerializeField]
    private GameObject m_EasyInput;
    [SerializeField]
    private GameObject m_NormalInput;

    public override void OnFocus() {
        base.OnFocus();

        // The callback is read again on each focus, so it may be null when no extra was passed.
        callback = this.GetObjectExtra<System.Action>("closeCallback");
        UpdateBG(Singleton<PlayerDataManager>.Instance.inputType);
    }

    public override void OnLoseFocus() {
        base.OnLoseFocus();

        // Keeps the callback from running while no control scheme has been chosen.
        if(Singleton<PlayerDataManager>.Instance.inputType != eInputType.none && callback != null)
            callback();
    }

    public void ActiveInputEasy() {
        ChangeInput(eInputType.Easy);
    }

    public void ActiveInputNormal() {
        ChangeInput(eInputType.Normal);
    }

    void ChangeInput(eInputType inputType) {
        // Choosing the current type again returns early and skips the save.
        if(Singleton<PlayerDataManager>.Instance.inputType == inputType) return;

        Singleton<PlayerDataManager>.Instance.inputType = inputType;
        Singleton<PlayerDataManager>.Instance.Save();

        UpdateBG(inputType);
    }

    void UpdateBG(eInputType inputType) {
        // Only Easy and Normal have their own graphic; none, Pc and any other value hide both.
        switch(inputType) {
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
            default:
                m_EasyInput.SetActive(false);
                m_NormalInput.SetActive(false);
                break;
        }
    }

    public void Accept() {
        UIManager.Instance.BackUI(null);
    }

    public override void OnCancel() {
        if(inputActive)
            UIManager.Instance.BackUI(null);
    }
}
