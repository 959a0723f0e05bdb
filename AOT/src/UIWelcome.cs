/*
 * Shows the welcome screen on its first focus in a run and goes to the main menu on every later
 * focus.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWelcome : UIBase
{
    /// <summary>
    /// Static, so the first-focus state is shared by all instances and survives scene loads.
    /// </summary>
    private static bool _IsFirstFocus = true;

    public override void OnFocus()
    {
        base.OnFocus();

        if (_IsFirstFocus)
        {
            _IsFirstFocus = false;
        }
        else
        {
            ContinueButtonOnClick();
        }
    }

    public void ContinueButtonOnClick()
    {
        UIManager.Instance.ReplaceUI(UIType.MainMenu);
    }

    public override void OnCancel()
    {

    }
}
