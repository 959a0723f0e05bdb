/*
 * Boots the game, then drives it in real time: a background thread queues lines typed on standard
 * input while the main loop advances the player loop at a fixed 60 frames a second. Each frame it
 * performs at most one queued line, steps the host, then lets go of any key or button tapped that
 * frame. Lines act through the game's own objects, either as simulated input or by calling a
 * public method on an active component by reflection. The loop stops on quit, on a host quit
 * request, or once input is closed and the last wait has passed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The start: loads the boot scene, runs the player loop in real time and performs typed lines.
public static class Program
{
    const float Fps = 60f;
    /// <summary>
    /// Undo actions for taps, run after the next frame so a tapped key or button is down for
    /// exactly one frame.
    /// </summary>
    static readonly List<Action> releases = new List<Action>();

    public static void Main()
    {
        Host.Reset();
        // Falls back to a prefs folder beside the executable when the variable is unset.
        Host.PrefsFolder = Environment.GetEnvironmentVariable("GAME_PREFS_DIR") ?? System.IO.Path.Combine(AppContext.BaseDirectory, "prefs");
        Content.Boot();

        var lines = new BlockingCollection<string>();
        // Console.ReadLine blocks, so reading runs off the main loop; CompleteAdding on end of
        // input lets the loop see that nothing more will come.
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        var clock = Stopwatch.StartNew();
        // next is the scheduled time of the next frame; waitUntil holds back further lines until a
        // wait has passed, while frames keep running.
        double next = 0, waitUntil = 0;
        while (!Host.QuitRequested)
        {
            string line;
            // One typed line a frame, as taps come in different frames.
            if (clock.Elapsed.TotalSeconds >= waitUntil && lines.TryTake(out line))
            {
                double wait;
                if (!Perform(line.Trim(), out wait)) return;
                waitUntil = clock.Elapsed.TotalSeconds + wait;
            }
            // Ends once input is closed, drained and any pending wait is over, so a trailing wait
            // still gets its frames.
            if (lines.IsCompleted && lines.Count == 0 && clock.Elapsed.TotalSeconds >= waitUntil) return;

            Host.Frame(1f / Fps);
            foreach (var release in releases) release();
            releases.Clear();
            // Frame times build up from fixed steps rather than from the current time, so lateness
            // does not accumulate; when behind, sleep is skipped and frames run back to back until
            // caught up.
            next += 1 / Fps;
            double sleep = next - clock.Elapsed.TotalSeconds;
            if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
        }
    }

    // Does one typed line; false ends the program.
    static bool Perform(string line, out double wait)
    {
        wait = 0;
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped without using up a wait.
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                // A missing or malformed argument throws and is reported by the catch below,
                // leaving the loop running.
                case "wait": wait = double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture); break;
                case "show": Show(); break;
                case "click": Click(words[1], words.Skip(2).ToArray()); break;
                case "key":
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                    Host.SetKey(key, true);
                    releases.Add(() => Host.SetKey(key, false));
                    break;
                case "button":
                    Host.SetButton(words[1], true);
                    // The lambda captures words, so it lets go of the same button name at release
                    // time.
                    releases.Add(() => Host.SetButton(words[1], false));
                    break;
                // Unlike button, hold and release leave the state set across frames until changed.
                case "hold": Host.SetButton(words[1], true); break;
                case "release": Host.SetButton(words[1], false); break;
                case "axis": Host.SetAxis(words[1], Num(words[2])); break;
                case "mouse": Host.SetMousePosition(new Vector3(Num(words[1]), Num(words[2]), 0)); break;
                default: Console.WriteLine("? commands: click <Method> [args], key <KeyCode>, button|hold|release <name>, axis <name> <v>, mouse <x> <y>, wait <s>, show, quit"); break;
            }
        }
        catch (Exception e)
        {
            // Errors from methods called by click arrive wrapped, so the inner exception is shown
            // instead.
            Console.WriteLine("! " + line + ": " + (e is TargetInvocationException ? e.InnerException : e));
        }
        return true;
    }

    static float Num(string s)
    {
        return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
    }

    // Calls a public method as a button would: on the top screen (and its active children) first,
    // else on any active object. "Type.Method" picks the component type.
    static void Click(string name, string[] args)
    {
        string type = null;
        int dot = name.LastIndexOf('.');
        // For "Menu.Open", dot is 4, so type becomes "Menu" and name "Open"; a name with no dot,
        // or only a leading one, keeps type null and is used whole.
        if (dot > 0)
        {
            type = name.Substring(0, dot);
            name = name.Substring(dot + 1);
        }
        UIBase top = Screens().LastOrDefault();
        // The top screen's components come first, so its method wins over a same-named method
        // elsewhere; they are met again in the wider search, which is harmless because the first
        // match returns.
        IEnumerable<MonoBehaviour> all = top != null ? top.GetComponentsInChildren<MonoBehaviour>() : new MonoBehaviour[0];
        foreach (var mb in all.Concat(Object.FindObjectsOfType<MonoBehaviour>()))
        {
            if (type != null && mb.GetType().Name != type) continue;
            // Overloads are told apart only by parameter count; the first public method with that
            // count is taken.
            var m = mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            var p = m.GetParameters();
            // Each text argument is parsed into the parameter's type, enum values by name, so "3"
            // becomes an int or float as the method requires.
            m.Invoke(mb, args.Select((a, i) => p[i].ParameterType.IsEnum ? Enum.Parse(p[i].ParameterType, a)
                : Convert.ChangeType(a, p[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
            Console.WriteLine("> " + mb.GetType().Name + "." + name);
            return;
        }
        Console.WriteLine("? no active " + name + " with " + args.Length + " argument(s)");
    }

    // The screens on UIManager's stack, bottom to top.
    static List<UIBase> Screens()
    {
        // The stack is read from a private field by reflection; with no manager or no stack, the
        // result is empty.
        var stack = UIManager.Instance == null ? null
            : (List<UIBase>)typeof(UIManager).GetField("m_stack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UIManager.Instance);
        return stack == null ? new List<UIBase>() : stack.Where(x => x != null).ToList();
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", screens: " + string.Join(" > ", Screens().Select(s => s.GetType().Name)));
        foreach (var t in Object.FindObjectsOfType<TextMeshProUGUI>())
            if (!string.IsNullOrEmpty(t.text)) Console.WriteLine("  " + Path(t.transform) + ": " + t.text);
        foreach (var s in Object.FindObjectsOfType<Slider>())
            Console.WriteLine("  " + Path(s.transform) + ": " + s.value.ToString("0.00"));
        // Characters with their hp and where to point the mouse at them.
        var cam = Camera.main;
        foreach (var c in Object.FindObjectsOfType<Character.CharControl>())
        {
            // The screen point is what the mouse command needs to point at this character; without
            // a main camera it is left out.
            Vector3 p = cam != null ? cam.WorldToScreenPoint(c.transform.position) : Vector3.zero;
            Console.WriteLine("  " + c.name + " hp " + c.charStatus.hp + " at " + c.transform.position + (cam != null ? ", mouse " + p.x.ToString("0") + " " + p.y.ToString("0") : ""));
        }
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
