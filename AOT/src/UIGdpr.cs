/*
 * Consent screen. It records acceptance through GDPRManager and leaves what happens next to
 * callbacks given by the screen that stacked it.
 */
using System;
using UnityEngine;

public class UIGdpr : UIBase
{
    private Action m_CustomAcceptCallback;
    private Action m_CustomBackCallback;

    public override void OnFocus()
    {
        base.OnFocus();
        // Both callbacks are read again on each focus from the extras passed to StackUI.
        m_CustomAcceptCallback = GetObjectExtra<Action>("custom-accept-callback");
        m_CustomBackCallback = GetObjectExtra<Action>("custom-back-callback");
    }

    public void PrivacyPolicyButtonOnClick()
    {
        Application.OpenURL(RemoteConfigManager.Instance.GetString("privacy_policy_url"));
    }

    public void AcceptButtonOnClick()
    {
        // Consent is stored before the callback runs, so the caller sees Accept when it refreshes.
        GDPRManager.SetGdprConsent(GDPRManager.GdprState.Accept);
        if (m_CustomAcceptCallback != null)
        {
            m_CustomAcceptCallback();
        }
    }

    public override void OnCancel()
    {
        // Without a back callback, back leaves this screen open.
        if (m_CustomBackCallback != null)
        {
            m_CustomBackCallback();
        }
    }
}
