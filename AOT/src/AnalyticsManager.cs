/*
 * Forwards events to Firebase Analytics only while consent is true; Initialized and SetGdprConsent
 * both set consent, only Initialized marks the manager initialized, and LogEvent does not check
 * that mark.
 */
using UnityEngine;

using Firebase.Analytics;

public class AnalyticsManager : Singleton<AnalyticsManager> {
    public bool isInitialized { get; protected set; }
    private bool m_isConsent;

    public void Initialized (bool isConsent) {
        m_isConsent = isConsent;
        isInitialized = true;
    }

    public void SetGdprConsent (bool isConsent) {
        m_isConsent = isConsent;
    }

    public void LogEvent (string name) {
        if (!m_isConsent) return;
        FirebaseAnalytics.LogEvent (name);
    }

    public void LogEvent (string name, string parameterName, string parameterValue) {
        if (!m_isConsent) return;
        FirebaseAnalytics.LogEvent (name, parameterName, parameterValue);
    }
}
