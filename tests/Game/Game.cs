using System;
using System.IO;
using System.Threading;
using StandIn;
using UnityEngine;

// Shared setup of the game tests: a clean engine, empty PlayerPrefs, no web (refused at once), the example's content.
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        Host.PrefsFolder = Path.Combine(Path.GetTempPath(), "standin-tests-prefs-" + System.Environment.ProcessId);
        PlayerPrefs.DeleteAll();
        Host.WebRedirect = url => "http://127.0.0.1:1/";
        Content.Register();
    }

    // Runs frames of dt until the condition holds; a web answer arriving on another thread gets at least 10 s of real time.
    protected static void RunUntil(Func<bool> done, float maxSeconds = 30f, float dt = 0.05f)
    {
        var real = System.Diagnostics.Stopwatch.StartNew();
        for (float t = 0f; !done(); t += dt)
        {
            if (t > maxSeconds && real.ElapsedMilliseconds > 10000) throw new TimeoutException("condition not reached in " + maxSeconds + " s; errors: " + string.Join(" | ", Host.Errors));
            Host.Frame(dt);
            Thread.Sleep(1);
        }
    }

    // The live screen of that type, wherever it stands on UIManager's stack.
    protected static T Screen<T>() where T : UIBase
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    // Boots from "1_Load" to the main menu; on a first start the consent screen is accepted.
    protected static UIMainMenu BootToMenu()
    {
        SceneManagerLoad("1_Load");
        RunUntil(() => Screen<UIMainMenu>() != null || Screen<UIGdpr>() != null);
        if (Screen<UIGdpr>() != null) Screen<UIGdpr>().AcceptButtonOnClick();
        RunUntil(() => Screen<UIMainMenu>() != null);
        Host.Frame();
        return Screen<UIMainMenu>();
    }

    // The text of root's active child of that name (null when none is active; a button's label shows while it is active).
    protected static string Text(Component root, string name)
    {
        var t = System.Linq.Enumerable.FirstOrDefault(root.GetComponentsInChildren<TMPro.TextMeshProUGUI>(), x => x.name == name);
        return t == null ? null : t.text;
    }

    // From the menu into a game at a difficulty (the selected map, or tutorial01 until it is completed), Easy controls chosen.
    protected static AGameRules Play(bool tutorialCompleted = true, int difficulty = 0)
    {
        BootToMenu();
        Host.Frame();
        PlayerDataManager.Instance.tutorialCompleted = tutorialCompleted;
        Screen<UIMainMenu>().HordeGameButtonOnClick();
        Screen<UIPreGame>().GetComponentInChildren<UIReady>().SelectDifOnClick(difficulty);
        Screen<UIPreGame>().PlayButtonOnClick();
        Screen<UISelectControl>().ActiveInputEasy();
        Screen<UISelectControl>().Accept();
        RunUntil(() => Screen<UIIngame>() != null && AGameRules.Instance != null && AGameRules.Instance.player != null);
        return AGameRules.Instance;
    }

    protected static void SceneManagerLoad(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Host.Frame();
    }
}
