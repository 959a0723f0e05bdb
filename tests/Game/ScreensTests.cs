/*
 * Checks the loading label's cycling dots, and that restarting after losing the tutorial reloads
 * the tutorial scene with the in-game screen and no lose screen.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine.SceneManagement;
using Xunit;

public class ScreensTests : GameTest
{
    [Fact]
    public void LoadingTextCyclesOneToThreeDots()
    {
        BootToMenu();
        UIManager.Instance.StackUI(UIType.Loading);
        var text = Screen<UILoading>().GetComponentInChildren<TMPro.TextMeshProUGUI>();
        // At 0.5 s the label has no dots yet, so it is the prefix cut from each later sample.
        Host.Run(0.5f, 0.1f);
        string label = text.text;
        var dots = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            Host.Run(1f, 0.1f);
            dots.Add(text.text.Substring(label.Length));
        }
        Assert.Equal(new[] { ".", "..", "...", "." }, dots);
    }

    [Fact]
    public void RestartAfterLosingTheTutorialReturnsToTheGameScreen()
    {
        Play(tutorialCompleted: false);
        // Damage far above any hp loses the tutorial game.
        AGameRules.Instance.player.ReciveDamage(100000f);
        RunUntil(() => Screen<UILose>() != null, 60f, 0.1f);
        Host.Frame();
        Screen<UILose>().RestartGameOnClick();
        RunUntil(() => Screen<UIIngame>() != null, 30f, 0.1f);
        Host.Frame();
        Assert.Null(Screen<UILose>());
        Assert.Equal("tutorial01", SceneManager.GetActiveScene().name);
    }
}
