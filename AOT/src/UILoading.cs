/*
 * Loading label. It waits for LanguageManager to finish initializing, then after one second keeps
 * the label's text as a base. Every second it appends one, two or three dots, in an endless loop.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UILoading : UIBase
{
    private string m_textCached = "";

    [SerializeField]
    private TextMeshProUGUI m_text;

    protected override void Start()
    {
        StartCoroutine(WaitLanguageManager());
    }

    private IEnumerator WaitLanguageManager()
    {
        // Polls once per frame until the language system is ready; only then does the dot
        // animation start.
        while (!Multilanguage.LanguageManager.isInitialized)
        {
            yield return null;
        }

        StartCoroutine(AnimatePointEnumerator());
    }

    private IEnumerator AnimatePointEnumerator()
    {
        yield return new WaitForSeconds(1f);

        // The base text is taken once, so each tick replaces the dots instead of adding to them.
        m_textCached = m_text.text;

        int count = 0;

        while (true)
        {
            string points = "";

            // One to three dots, in turn.
            count = count % 3 + 1;
            for (int i = 0; i < count; i++)
            {
                points += ".";
            }

            m_text.text = m_textCached + points;
            yield return new WaitForSeconds(1);
        }
    }

    public override void OnCancel()
    {
        //NOT DO NOTHING
    }
}
