/*
 * Decides whether the consent prompt must be shown and keeps the answers in PlayerPrefs.
 * CheckShowConsent answers false once any consent is stored; otherwise a coroutine on the given
 * MonoBehaviour reads a cached region state or, without one, asks a remote ad service and caches
 * its answer. SetGdprConsent stores a changed choice and tells the ads manager whether it is
 * Accept.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System;

public class GDPRManager
{
    public static void SetGdprConsent(GdprState gdprState)
    {
        // A missing key reads as 0, which is UnSet.
        GdprState consent = (GdprState)PlayerPrefs.GetInt("isgdrpconsent_state");
        // Writing only on a change keeps the ads manager from being told the same stored choice
        // again.
        if (consent == GdprState.UnSet || consent != gdprState)
        {
            PlayerPrefs.SetInt("isgdrpconsent_state", (int)gdprState);
            AdsManager.Instance.SetGDPRConsent(gdprState == GdprState.Accept);
        }
    }

    public static GdprState GetGdprConsent()
    {
        return (GdprState)PlayerPrefs.GetInt("isgdrpconsent_state");
    }

    public static UeState GetUeState()
    {
        return (UeState)PlayerPrefs.GetInt("ue_state");
    }

    public static void CheckShowConsent(MonoBehaviour ui, Action<bool> callback)
    {
        if (PlayerPrefs.HasKey("isgdrpconsent_state"))
        {
            callback(false);
            return;
        }
        ui.StartCoroutine(CheckIsUe(callback));
    }

    private static IEnumerator CheckIsUe(Action<bool> callback)
    {
        if (PlayerPrefs.HasKey("ue_state"))
        {
            // Cached region state: any value except NotUE asks for the prompt.
            callback((PlayerPrefs.GetInt("ue_state") != (int)UeState.NotUE) ? true : false);
        }
        else
        {
            using (UnityWebRequest www = UnityWebRequest.Get("http://adservice.google.com/getconfig/pubvendors"))
            {
                yield return www.SendWebRequest();

                if (www.isNetworkError || www.isHttpError)
                {
                    // A failed request asks for the prompt and caches nothing, so the next run
                    // tries again.
                    callback(true);
                }
                else
                {
                    string html = www.downloadHandler.text;
                    // The region is judged only by whether the response text contains "true".
                    bool result = html.Contains("true");
                    PlayerPrefs.SetInt("ue_state", (result) ? (int)UeState.UE : (int)UeState.NotUE);
                    // Outside the region, consent is stored as Accept so later runs skip the
                    // prompt, and the ads manager is told.
                    if (!result)
                        SetGdprConsent(GdprState.Accept);
                    callback(html.Contains("true"));
                }
            }
            yield return null;
        }
    }

    public enum GdprState
    {
        UnSet,
        Accept,
        Decline
    }

    public enum UeState
    {
        UnSet,
        UE,
        NotUE
    }
}
