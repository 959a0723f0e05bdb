/*
 * Loads the boot scene "1_Load" through the Host and drives its DebugManager in two ways:
 * simulated mouse taps and a drag that form the corner gesture, and direct calls to its option
 * methods after toggles and dropdowns are set by hand. LoadDebugManager must run again after every
 * load, since the cached fields point at the objects it last found. PlayerPrefs carry the shown
 * state and the plugin choices between loads, also across Host.Reset.
 */
using StandIn;
using Tayx.Graphy;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using DM = DebugManager.DebugManager;

public class DebugMenuTests : GameTest
{
    GameObject m_Button, m_Hierarchy, m_Console, m_Options;
    GraphyManager m_Graphy;
    Toggle m_HierarchyToggle, m_ConsoleToggle, m_GraphyToggle;
    Dropdown m_Fps, m_Ram;

    // The DebugManager of Content's boot scene "1_Load", with its objects, toggles and dropdowns as the scene joins them.
    DM LoadDebugManager()
    {
        SceneManagerLoad("1_Load");
        Host.Frame();
        DM dm = Object.FindObjectOfType<DM>();
        // Find gives null for a missing path, so a renamed child fails here with a
        // NullReferenceException rather than at an assertion.
        System.Func<string, GameObject> child = n => dm.transform.Find(n).gameObject;
        m_Button = child("ShowDebugButton");
        m_Hierarchy = child("RuntimeHierarchy"); m_Console = child("IngameDebugConsole"); m_Options = child("Options");
        m_Graphy = child("Graphy").GetComponent<GraphyManager>();
        m_HierarchyToggle = child("Options/HierarchyToggle").GetComponent<Toggle>();
        m_ConsoleToggle = child("Options/ConsoleToggle").GetComponent<Toggle>();
        m_GraphyToggle = child("Options/GraphyToggle").GetComponent<Toggle>();
        m_Fps = child("Options/Fps").GetComponent<Dropdown>();
        m_Ram = child("Options/Ram").GetComponent<Dropdown>();
        return dm;
    }

    // x and y are fractions of the screen (the boot scene renders at 70 %, 1344x756).
    static void Press(float x, float y, bool held)
    {
        // y counts up from the bottom of the screen, so y = 0.1 lies in the bottom band; each
        // press or release takes one frame.
        Host.SetMousePosition(new Vector3(x * UnityEngine.Screen.width, y * UnityEngine.Screen.height, 0f));
        Host.SetButton("Fire1", held);
        Host.Frame();
    }
    static void Tap(float x, float y) { Press(x, y, true); Press(x, y, false); }
    // The corner bands are a fifth of the width and of the height: x = 0.15 lies in them, y = 0.3 does not.
    static void Gesture(bool bottomLeft = true)
    {
        if (bottomLeft) Tap(0.15f, 0.1f);
        Tap(0.15f, 0.9f); Tap(0.85f, 0.1f); Tap(0.85f, 0.9f);
        // The corners go bottom-left, top-left, bottom-right, top-right; then a drag is held at
        // the middle of the right band and released at the middle of the left band.
        Press(0.85f, 0.5f, true); Press(0.15f, 0.5f, false);
    }

    [Fact]
    public void GestureShowsTheButtonKeepsItAfterARestartAndHidesIt()
    {
        Assert.NotNull(LoadDebugManager().transform.Find("DebugExtension(Clone)"));
        Gesture();
        Assert.True(m_Button.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("DebugMenuActive"));

        // A fresh game from Host.Reset and Content.Register shows the button again, so
        // DebugMenuActive is read back from PlayerPrefs on load.
        Host.Reset();
        Content.Register();
        LoadDebugManager();
        Assert.True(m_Button.activeSelf);
        // The boot scene loaded again keeps the one manager, with its one extension.
        LoadDebugManager();
        Assert.Single(Object.FindObjectsOfType<DM>());
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "DebugExtension(Clone)");
        Assert.True(m_Button.activeSelf);

        // A tap outside the bands, then the gesture without its first corner, must leave the
        // button as it is.
        Tap(0.5f, 0.3f);
        Gesture(bottomLeft: false);
        Assert.True(m_Button.activeSelf);

        // With time stopped, a 2.1 s wait between the third and the fourth corner still breaks the
        // gesture, so its time limit is not counted in scaled time.
        Time.timeScale = 0f;
        Tap(0.15f, 0.1f); Tap(0.15f, 0.9f); Tap(0.85f, 0.1f);
        Host.Run(2.1f);
        Tap(0.85f, 0.9f); Press(0.85f, 0.5f, true); Press(0.15f, 0.5f, false);
        Assert.True(m_Button.activeSelf);

        Gesture();
        Assert.False(m_Button.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("DebugMenuActive"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OptionsRoundTripAppliesAndSavesTheChosenStates()
    {
        PlayerPrefs.SetInt("debug_runtime_hierarchy_active", 1);
        PlayerPrefs.SetInt("debug_graphy_fps_active", 3);
        DM dm = LoadDebugManager();
        Assert.True(m_Hierarchy.activeSelf);

        dm.ChangeStateOptions();
        Assert.True(m_Options.activeSelf);
        Assert.False(m_Hierarchy.activeSelf || m_Console.activeSelf || m_Graphy.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("debug_runtime_hierarchy_active"));

        // PluginsPanelActive fills the toggles and dropdowns from the saved states; nothing is
        // applied until ChangeStateOptions closes the options.
        dm.PluginsPanelActive();
        Assert.True(m_HierarchyToggle.isOn);
        Assert.False(m_ConsoleToggle.isOn || m_GraphyToggle.isOn);
        Assert.Equal(3, m_Fps.value);

        m_HierarchyToggle.isOn = false;
        m_ConsoleToggle.isOn = true;
        m_GraphyToggle.isOn = true;
        m_Fps.value = 2;
        m_Ram.value = 4;
        dm.ChangeStateOptions();
        Assert.False(m_Options.activeSelf || m_Hierarchy.activeSelf);
        Assert.True(m_Console.activeSelf && m_Graphy.gameObject.activeSelf);
        var saved = new[] { "debug_runtime_hierarchy_active", "debug_ingame_debug_console_active", "debug_graphy_active",
            "debug_graphy_fps_active", "debug_graphy_ram_active", "debug_graphy_audio_active" };
        // The -1 default tells a key that was never written from one saved as 0: the audio key,
        // never set by the test, reads 0, so the manager wrote it.
        Assert.Equal(new[] { 0, 1, 1, 2, 4, 0 }, System.Array.ConvertAll(saved, k => PlayerPrefs.GetInt(k, -1)));
        // The module states follow a frame later: fps is still FULL here, and after the frame the
        // values 2, 4 and 0 show as BASIC, OFF and FULL.
        Assert.Equal(GraphyManager.ModuleState.FULL, m_Graphy.FpsModuleState);

        Host.Frame();
        Assert.Equal(GraphyManager.ModuleState.BASIC, m_Graphy.FpsModuleState);
        Assert.Equal(GraphyManager.ModuleState.OFF, m_Graphy.RamModuleState);
        Assert.Equal(GraphyManager.ModuleState.FULL, m_Graphy.AudioModuleState);
        Assert.Empty(Host.Errors);
    }
}
