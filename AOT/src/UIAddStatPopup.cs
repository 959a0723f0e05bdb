/*
 * Pauses game time while focused: the current time scale is saved and set to zero, then restored
 * on losing focus.
 */
using UnityEngine;

public class UIAddStatPopup : UIBase
{
    public override void OnFocus ()
    {
		base.OnFocus();
        m_timeScale = Time.timeScale;
        Time.timeScale = 0f;
    }
    public override void OnLoseFocus ()
    {
		base.OnLoseFocus();
        Time.timeScale = m_timeScale;
    }
    public override void OnCancel ()
    {
        if(inputActive)
            UIManager.Instance.BackUI();
    }
    private float m_timeScale = -1;
}
