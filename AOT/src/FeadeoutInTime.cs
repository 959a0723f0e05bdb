/*
 * Fades a canvas group from opaque to transparent over a set time, and Show snaps it back to
 * opaque. The starting alpha comes from a serialized field. The running fade coroutine is stored
 * so either method can stop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class FeadeoutInTime : MonoBehaviour
{
	#region VARIABLES
	[SerializeField] CanvasGroup m_canvasGroup;
	[SerializeField] float m_fadeoutStart;
	[SerializeField] float m_timeFadeOut = 2f;
	private Coroutine m_coroutineFadeOut;
	#endregion

	#region INITIALIZATION
	void Start () 
	{
		m_canvasGroup.alpha = m_fadeoutStart;
	}
	#endregion

	#region METHODS
	public void Show()
	{
		if(m_coroutineFadeOut != null)
		StopCoroutine(m_coroutineFadeOut);
		m_canvasGroup.alpha = 1f;
	}
	public void ApplyFadeout()
	{
		// A fade already running is stopped, so Show can always cancel the one that runs.
		if(m_coroutineFadeOut != null)
		StopCoroutine(m_coroutineFadeOut);
		m_coroutineFadeOut = StartCoroutine(FadeOutJoystickCoroutine());
	}
	#endregion

	#region COROUTINE
	private IEnumerator FadeOutJoystickCoroutine()
	{
		float elapsed = 0f;
		float percentage = 0f;
		while(percentage != 1f)
		{
			elapsed += Time.deltaTime;
			percentage 		= Mathf.Clamp(elapsed / m_timeFadeOut, 0f, 1f);
			// MoveTowards from 1 by a step of percentage gives 1 - percentage. With a 2-second
			// fade, 0.5 s in gives alpha 0.75, and the loop ends once the clamp reaches exactly 1.
			m_canvasGroup.alpha = Mathf.MoveTowards(1f, 0f, percentage);
			yield return null;
		}
	}
	#endregion
}
