using System.Collections.Generic;
using System.IO;
using StandIn;
using Tayx.Graphy;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using DM = DebugManager.DebugManager;

public class DebugMenuTests
{
    GameObject m_Button, m_Hierarchy, m_Console, m_Options;
    GraphyManager m_Graphy;
    Toggle m_HierarchyToggle, m_ConsoleToggle, m_GraphyToggle;
    Dropdown m_Fps, m_Ram;

    public DebugMenuTests()
    {
        Host.Reset();
        Host.PrefsFolder = Path.Combine(Path.GetTempPath(), "standin-tests-prefs-" + System.Environment.ProcessId);
        PlayerPrefs.DeleteAll();
    }

    // The scene's DebugManager with its serialized objects; the UI events are bound as in the inspector.
    DM Make()
    {
        DM dm = null;
        Host.Build(() =>
        {
            var root = new GameObject("DebugManager");
            dm = root.AddComponent<DM>();
            System.Func<string, GameObject> child = n => { var g = new GameObject(n); g.transform.SetParent(root.transform, false); return g; };
            System.Func<string, UnityAction<bool>, Toggle> toggle = (n, set) => { var t = child(n).AddComponent<Toggle>(); t.onValueChanged.AddListener(set); return t; };
            System.Func<string, UnityAction<int>, Dropdown> dropdown = (n, set) =>
            {
                var d = child(n).AddComponent<Dropdown>();
                d.AddOptions(new List<string> { "FULL", "TEXT", "BASIC", "BACKGROUND", "OFF" });
                d.onValueChanged.AddListener(set);
                return d;
            };
            m_Button = child("ShowDebug");
            m_Button.SetActive(false);
            m_Hierarchy = child("Hierarchy"); m_Console = child("Console"); m_Options = child("Options");
            m_Graphy = child("Graphy").AddComponent<GraphyManager>();
            m_HierarchyToggle = toggle("HierarchyToggle", v => dm.runtimeHierarchyActive = v);
            m_ConsoleToggle = toggle("ConsoleToggle", v => dm.ingameDebugConsoleActive = v);
            m_GraphyToggle = toggle("GraphyToggle", v => dm.graphyManagerActive = v);
            m_Fps = dropdown("Fps", v => dm.fpsStateInt = v);
            m_Ram = dropdown("Ram", v => dm.ramStateInt = v);
            var fields = new Dictionary<string, object>
            {
                { "m_Extension", Host.Prefab("Extension") }, { "m_ShowDebugButton", m_Button }, { "m_RuntimeHierarchy", m_Hierarchy },
                { "m_RuntimeHierarchyToogle", m_HierarchyToggle }, { "m_IngameDebugConsole", m_Console }, { "m_IngameDebugConsoleToogle", m_ConsoleToggle },
                { "m_GraphyManager", m_Graphy }, { "m_GraphyManagerToogle", m_GraphyToggle }, { "m_fpsDropdown", m_Fps }, { "m_ramDropdown", m_Ram },
                { "m_systemInfoDropdown", dropdown("Advanced", v => dm.systemInfoStateInt = v) },
                { "m_audioDropdown", dropdown("Audio", v => dm.audioStateInt = v) }, { "m_Options", m_Options },
            };
            foreach (var f in fields) Host.SetField(dm, f.Key, f.Value);
        });
        Host.Frame();
        return dm;
    }

    static void Press(float x, float y, bool held)
    {
        Host.SetMousePosition(new Vector3(x, y, 0f));
        Host.SetButton("Fire1", held);
        Host.Frame();
    }
    static void Tap(float x, float y) { Press(x, y, true); Press(x, y, false); }
    // On 1920x1080 the bands are 384 px wide and 216 px high: x = 300 lies in them, y = 300 does not.
    static void Gesture(bool bottomLeft = true)
    {
        if (bottomLeft) Tap(300, 100);
        Tap(300, 1000); Tap(1620, 100); Tap(1620, 1000);
        Press(1620, 540, true); Press(300, 540, false);
    }

    [Fact]
    public void GestureShowsTheButtonKeepsItAfterARestartAndHidesIt()
    {
        Assert.NotNull(Make().transform.Find("Extension(Clone)"));
        Gesture();
        Assert.True(m_Button.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("DebugMenuActive"));

        Host.Reset();
        Make();
        Assert.True(m_Button.activeSelf);

        Tap(960, 300);
        Gesture(bottomLeft: false);
        Assert.True(m_Button.activeSelf);

        Time.timeScale = 0f;
        Tap(300, 100); Tap(300, 1000); Tap(1620, 100);
        Host.Run(2.1f);
        Tap(1620, 1000); Press(1620, 540, true); Press(300, 540, false);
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
        DM dm = Make();
        Assert.True(m_Hierarchy.activeSelf);

        dm.ChangeStateOptions();
        Assert.True(m_Options.activeSelf);
        Assert.False(m_Hierarchy.activeSelf || m_Console.activeSelf || m_Graphy.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("debug_runtime_hierarchy_active"));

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
        Assert.Equal(new[] { 0, 1, 1, 2, 4, 0 }, System.Array.ConvertAll(saved, k => PlayerPrefs.GetInt(k, -1)));
        Assert.Equal(GraphyManager.ModuleState.FULL, m_Graphy.FpsModuleState);

        Host.Frame();
        Assert.Equal(GraphyManager.ModuleState.BASIC, m_Graphy.FpsModuleState);
        Assert.Equal(GraphyManager.ModuleState.OFF, m_Graphy.RamModuleState);
        Assert.Equal(GraphyManager.ModuleState.FULL, m_Graphy.AudioModuleState);
        Assert.Empty(Host.Errors);
    }
}
