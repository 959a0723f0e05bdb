/*
 * Runs a rate-the-app popup and decides when to show it, using counters kept in PlayerPrefs.
 * Rating opens the store page and stops the prompt for good. Later or cancel just goes back a
 * screen.
 */
using UnityEngine;

public class UIRatePopup : UIBase {

    /// <summary>
    /// Each true result moves the threshold on by six games. With the defaults, the popup shows at
    /// 3 games and the next threshold becomes 9. At 4 to 8 games it returns false. It never shows
    /// again once "rateApp" is 1.
    /// </summary>
    public static bool IsShowRate() {
        if(PlayerPrefs.GetInt("rateApp", 0) == 1) {
            return false;
        }
        else {
            var nextNumberToShow = PlayerPrefs.GetInt("nextshowrate_numbergames", 3);
            var gameCount = PlayerPrefs.GetInt("number_games", 0);

            if(gameCount >= nextNumberToShow) {
                PlayerPrefs.SetInt("nextshowrate_numbergames", gameCount + 6);
                return true;
            }
            else {
                return false;
            }
        }
    }

    protected override void Start() {
        base.Start();
    }


    public void RateButtonOnClick() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.valnerio.terrorhunter");
        // Setting the flag after opening the page makes IsShowRate return false from now on.
        PlayerPrefs.SetInt("rateApp", 1);
        UIManager.Instance.BackUI(null);
    }

    public void LaterButtonOnClick() {
        OnCancel();
    }

    public override void OnCancel() {
        UIManager.Instance.BackUI(null);
    }
}
