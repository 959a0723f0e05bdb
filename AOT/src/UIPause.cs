/*
 * Pause screen. Focus freezes time and shows a banner. Continue pops the screen, resumes music and
 * hides the banner. Main menu cancels the game, plays menu music, loads the home scene and sets
 * time running again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIPause : UIBase
{
    public override void OnFocus()
    {
        base.OnFocus();
        // Stopping time stops gameplay behind the pause screen.
        Time.timeScale = 0f;
        AdsManager.Instance.ShowBanner();
    }

    public override void OnLoseFocus()
    {
        base.OnLoseFocus();
    }

    public void ContinueButtonOnClick()
    {
        UIManager.Instance.BackUI(null);
        SoundManager.Instance.ContinueMusic();
        AdsManager.Instance.HideBanner();
    }

    public void MainMenuButtonOnClick()
    {
        AGameRules.Instance.CancelGame();
        SoundManager.Instance.PlayMusicMenu();
        SceneManager.LoadScene("2_Home");//Escena Menu Principal
        // Time scale carries across scenes, so without this reset the home scene would start with
        // time stopped.
        Time.timeScale = 1f;
    }

    public void OptionsButtonOnClick()
    {
        UIManager.Instance.StackUI(UIType.Config, true);
    }

    public override void OnCancel()
    {
        if (inputActive)
        {
            // Back acts as Continue, but only while input is active.
            ContinueButtonOnClick();
        }
    }
}
