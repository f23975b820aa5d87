using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Lean.Touch;

/// <summary>
/// Plays the game in this process: Start loads the scene, Execute runs one typed command (see the
/// README), Stop ends the play (OnApplicationQuit, everything destroyed).
/// </summary>
public static class GameHost
{
    const float frameTime = 1f / 30f;
    static bool isPlaying;

    /// <summary>clockStart: the clock at the start (tests use it to start again later).</summary>
    public static void Start(DateTime? clockStart = null)
    {
        EngineHost.StartPlay(clockStart);
        Scene.BuildManagers();
        EngineHost.Step(frameTime);
        Scene.BuildInGame();
        // The scene's first frames: every Start runs and the start screen settles.
        EngineHost.Wait(0.1f);
        isPlaying = true;
    }

    public static void Stop()
    {
        if (!isPlaying) return;
        isPlaying = false;
        EngineHost.StopPlay();
    }

    /// <summary>Runs one command line; false once the play has stopped (quit).</summary>
    public static bool Execute(string line, TextWriter output)
    {
        string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return isPlaying;
        // Debug.Log lines go to the same output, in order.
        TextWriter tmpOld = Console.Out;
        Console.SetOut(output);
        try
        {
            switch (a[0])
            {
                case "wait": EngineHost.Wait(F(a, 1)); break;
                case "pause": EngineHost.Pause(F(a, 1)); break;
                case "click": Click(line.Substring(line.IndexOf("click") + 5).Trim(), output); break;
                case "tap": Tap(new Vector3(F(a, 1), F(a, 2))); break;
                case "drag": Drag(new Vector3(F(a, 1), F(a, 2)), new Vector3(F(a, 3), F(a, 4))); break;
                case "doubletap": DoubleTap(new Vector3(F(a, 1), F(a, 2))); break;
                case "show": Show(a.Length > 1 ? line.Substring(line.IndexOf("show") + 4).Trim() : null, output); break;
                case "quit": Stop(); break;
                default: output.WriteLine("unknown command: " + a[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            output.WriteLine("bad command: " + line.Trim());
        }
        finally
        {
            Console.SetOut(tmpOld);
        }
        return isPlaying;
    }

    static float F(string[] a, int i) => float.Parse(a[i], CultureInfo.InvariantCulture);

    // ---- click ----

    static void Click(string name, TextWriter output)
    {
        // A player presses what a frame has drawn: what just opened has started (rows set their buttons).
        EngineHost.Step(frameTime);
        GameObject g = Find(name, output);
        if (g == null) return;
        if (!IsShown(g))
        {
            output.WriteLine("refused: " + name + " is hidden");
            return;
        }
        // A Button or a tab (P_TapButton).
        IPointerClickHandler h = g.GetComponent<IPointerClickHandler>();
        if (h == null)
        {
            output.WriteLine("refused: " + name + " is not a button");
            return;
        }
        if ((h is Behaviour x && !x.enabled) || (h is Selectable s && !s.interactable))
        {
            output.WriteLine("refused: " + name + " is not interactable");
            return;
        }
        h.OnPointerClick(new PointerEventData(null));
    }

    /// <summary>
    /// An object path (Canvas/CreateButton; a number picks the child at that index, as in
    /// Canvas/BottomBar/ShopPanel/LivePanel/0) or a unique object name, shown ones first.
    /// </summary>
    static GameObject Find(string name, TextWriter output)
    {
        if (name.Contains('/'))
        {
            string[] tmpParts = name.Split('/');
            Transform t = null;
            foreach (GameObject g in EngineHost.GameObjects)
            {
                if (g.transform.parent == null && g.name == tmpParts[0] && (t == null || g.activeSelf)) t = g.transform;
            }
            for (int i = 1; i < tmpParts.Length && t != null; i++)
            {
                if (int.TryParse(tmpParts[i], out int tmpIndex))
                {
                    t = tmpIndex >= 0 && tmpIndex < t.childCount ? t.GetChild(tmpIndex) : null;
                    continue;
                }
                Transform tmpFound = null;
                for (int j = 0; j < t.childCount; j++)
                {
                    Transform c = t.GetChild(j);
                    if (c.name == tmpParts[i] && (tmpFound == null || (!tmpFound.gameObject.activeSelf && c.gameObject.activeSelf))) tmpFound = c;
                }
                t = tmpFound;
            }
            if (t == null) output.WriteLine("no object " + name);
            return t == null ? null : t.gameObject;
        }
        List<GameObject> tmpAll = new List<GameObject>(), tmpShown = new List<GameObject>();
        foreach (GameObject g in EngineHost.GameObjects)
        {
            if (g.name != name) continue;
            tmpAll.Add(g);
            if (IsShown(g)) tmpShown.Add(g);
        }
        // None shown: any of them, so the caller can say it is hidden.
        if (tmpShown.Count == 0 && tmpAll.Count > 0) return tmpAll[0];
        if (tmpShown.Count == 1) return tmpShown[0];
        output.WriteLine(tmpShown.Count == 0 ? "no object " + name : name + " is not unique; give its path");
        return null;
    }

    /// <summary>Active in the hierarchy and not under a disabled canvas.</summary>
    static bool IsShown(GameObject g)
    {
        if (!g.activeInHierarchy) return false;
        for (Transform t = g.transform; t != null; t = t.parent)
        {
            Canvas c = t.GetComponent<Canvas>();
            if (c != null && !c.enabled) return false;
        }
        return true;
    }

    // ---- touches on the board, through UI_InGameTouchPanel as the event system and Lean Touch send them ----

    static Vector3 ToScreen(Vector3 tmpWorld) => Camera.main.WorldToScreenPoint(tmpWorld);

    static void Down(Vector3 s)
    {
        EngineHost.SetMouse(s, true);
        Scene.TouchPanel.OnPointerDown(new PointerEventData(null) { position = s, pressPosition = s });
        EngineHost.Step(frameTime);
    }

    // The panel's Update sees the button go up and releases what it holds.
    static void Up(Vector3 s)
    {
        EngineHost.SetMouse(s, false);
        EngineHost.Step(frameTime);
    }

    static void Tap(Vector3 tmpWorld)
    {
        Vector3 s = ToScreen(tmpWorld);
        Down(s);
        Up(s);
    }

    static void Drag(Vector3 tmpFrom, Vector3 tmpTo)
    {
        // The finger moves on the screen; both ends are fixed before the camera may pan.
        Vector3 s1 = ToScreen(tmpFrom), s2 = ToScreen(tmpTo), tmpLast = s1;
        Down(s1);
        const int tmpSteps = 10;
        for (int i = 1; i <= tmpSteps; i++)
        {
            Vector3 s = Vector3.Lerp(s1, s2, (float)i / tmpSteps);
            EngineHost.SetMouse(s, true);
            Scene.TouchPanel.OnDrag(new PointerEventData(null) { position = s, pressPosition = s1, delta = s - tmpLast });
            tmpLast = s;
            EngineHost.Step(frameTime);
        }
        Up(s2);
    }

    static void DoubleTap(Vector3 tmpWorld)
    {
        Vector3 s = ToScreen(tmpWorld);
        Down(s);
        Up(s);
        for (int i = 0; i < 3; i++) EngineHost.Step(frameTime);
        Down(s);
        Up(s);
        Scene.TouchPanel.DoubleTap(new LeanFinger { ScreenPosition = s });
    }

    // ---- show ----

    static void Show(string name, TextWriter output)
    {
        List<GameObject> tmpRoots = new List<GameObject>();
        if (name != null)
        {
            GameObject g = Find(name, output);
            if (g == null) return;
            tmpRoots.Add(g);
        }
        else
        {
            foreach (GameObject g in EngineHost.GameObjects) if (g.transform.parent == null) tmpRoots.Add(g);
        }
        foreach (GameObject r in tmpRoots)
        {
            foreach (Text t in r.GetComponentsInChildren<Text>())
            {
                if (t.enabled && t.color.a > 0f && IsShown(t.gameObject)) output.WriteLine(Path(t.transform) + ": " + t.text + (t.color.Equals(Color.red) ? " (red)" : ""));
            }
        }
        if (name != null) return;
        foreach (GameObject g in EngineHost.GameObjects)
        {
            O_Rain r = g.GetComponent<O_Rain>();
            if (r != null) output.WriteLine("RAIN " + g.name + (!g.activeSelf ? " idle" : r.rainDropObject.activeSelf ? " splashing" : " falling") + " at " + Pos(r.transform.position));
            if (!g.activeInHierarchy) continue;
            P_Live l = g.GetComponent<P_Live>();
            if (l != null) output.WriteLine(l.liveType + " liveIndex " + l.liveIndex + " index " + l.index + " at " + Pos(l.transform.position) + " (" + l.GetType().Name + ")");
            P_Object o = g.GetComponent<P_Object>();
            if (o != null) output.WriteLine("OBJECT objectIndex " + o.objectIndex + " index " + o.index + " at " + Pos(o.transform.position) + " (" + o.GetType().Name + ")");
        }
    }

    static string Pos(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", p.x, p.y);

    static string Path(Transform t)
    {
        StringBuilder sb = new StringBuilder(t.name);
        for (Transform p = t.parent; p != null; p = p.parent) sb.Insert(0, p.name + "/");
        return sb.ToString();
    }
}
