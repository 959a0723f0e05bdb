/*
 * Exit confirmation: Yes shows an interstitial ad and quits in its callback; back just pops the
 * popup.
 */
using UnityEngine;

public class UIExitGamePopup : UIBase
{
    public void YesButtonOnClick()
    {
        AdsManager.Instance.ShowInterstitial(() =>
        {
            Application.Quit();
        });
    }

    public override void OnCancel()
    {
        UIManager.Instance.BackUI(null);
    }
}
