// The host's part that Unity plays for this game: it loads the GamePlay scene, runs frames at
// Application.targetFrameRate, feeds input the way NGUI's UICamera and buttons do, and reports
// what a player would see change. Its buttons are those of the scene: only a shown one can be pressed.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Host
{
    readonly Dictionary<string, string> labels = new Dictionary<string, string>();
    readonly Dictionary<TextMesh, string> meshes = new Dictionary<TextMesh, string>();
    readonly HashSet<string> panels = new HashSet<string>();
    string gui = "";
    int logged;

    public Host()
    {
        EngineHost.RegisterScene("GamePlay", GamePlayScene.Build);
        Application.LoadLevel("GamePlay");
        Frame();
    }

    public float FrameTime
    {
        get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); }
    }

    public void Frame()
    {
        EngineHost.Frame(FrameTime);
    }

    public void Wait(float seconds)
    {
        for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime)
            Frame();
    }

    /// <summary>
    /// Runs one command and returns what changed on screen; input is followed by 0.2 s of frames,
    /// the moment it takes to see its effect.
    /// </summary>
    public List<string> Run(string command)
    {
        string[] word = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 2 && word[0] == "tap")
        {
            Press(word[1] == "left" ? -200 : 200, 0);
        }
        else if (word.Length == 2 && word[0] == "swipe")
        {
            Press(0, word[1] == "left" ? -150 : 150);
        }
        else if (word.Length == 2 && word[0] == "key")
        {
            EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), word[1], true));
        }
        else if (word.Length == 2 && word[0] == "wait")
        {
            Wait(float.Parse(word[1], CultureInfo.InvariantCulture));
            return Changes();
        }
        else if (word.Length == 2)
        {
            ButtonLink button = Button(word[0], word[1]);
            if (button == null)
                return new List<string> { word[0] + " " + word[1] + ": no such button shown" };
            button.target.gameObject.SendMessage(button.method);
        }
        else if (word.Length > 0)
        {
            return new List<string> { "unknown command: " + command };
        }
        Wait(0.2f);
        return Changes();
    }

    // The button whose onClick calls that method of that object, while a player can press it: shown,
    // its collider on, and for a drag its scroll view enabled.
    static ButtonLink Button(string target, string method)
    {
        foreach (ButtonLink link in UnityEngine.Object.FindObjectsOfType<ButtonLink>())
        {
            Collider box = link.GetComponent<Collider>();
            if (link.target.name == target && link.method == method && Shown(link.transform) && box.enabled
                && (link.scrollView == null || link.scrollView.enabled))
                return link;
        }
        return null;
    }

    // A press at x from the screen centre; a drag moves it by dx before the release.
    void Press(float x, float dx)
    {
        GameObject control = GameObject.Find("Control");
        Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
        UICamera.lastEventPosition = centre + new Vector2(x, 0);
        control.SendMessage("OnPress", true);
        if (dx != 0)
        {
            UICamera.lastEventPosition = centre + new Vector2(x + dx, 0);
            control.SendMessage("OnDrag", new Vector2(dx, 0));
        }
        control.SendMessage("OnPress", false);
    }

    public List<string> Changes()
    {
        List<string> seen = new List<string>();
        for (; logged < EngineHost.Output.Count; logged++)
            seen.Add(EngineHost.Output[logged]);
        HashSet<string> open = new HashSet<string>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.name.StartsWith("Panel") && Shown(t))
                open.Add(Path(t));
        }
        foreach (string p in open)
        {
            if (!panels.Contains(p))
                seen.Add(p.Substring(p.LastIndexOf('/') + 1) + " opened");
        }
        foreach (string p in panels)
        {
            if (!open.Contains(p))
                seen.Add(p.Substring(p.LastIndexOf('/') + 1) + " closed");
        }
        panels.Clear();
        panels.UnionWith(open);
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            if (Shown(label.transform))
                Compare(labels, Path(label.transform), label.name, label.text, seen);
        }
        // A TextMesh, such as an enemy's HP, is one per enemy under the same path.
        foreach (TextMesh mesh in UnityEngine.Object.FindObjectsOfType<TextMesh>())
        {
            if (Shown(mesh.transform))
                Compare(meshes, mesh, mesh.name, mesh.text, seen);
        }
        if (EngineHost.GuiText != gui)
        {
            gui = EngineHost.GuiText;
            seen.Add("screen: " + gui);
        }
        return seen;
    }

    // Adds "name: text" when the text differs from the last seen under that key, or is new and not empty.
    static void Compare<T>(Dictionary<T, string> last, T key, string name, string text, List<string> seen)
    {
        string before;
        if (last.TryGetValue(key, out before) ? before != text : !string.IsNullOrEmpty(text))
            seen.Add(name + ": " + text);
        last[key] = text;
    }

    // Shown unless faded out or scaled to nothing, itself or a parent.
    static bool Shown(Transform t)
    {
        TweenAlpha fade = t.GetComponent<TweenAlpha>();
        if (t.localScale == Vector3.zero || (fade != null && fade.value <= 0))
            return false;
        return t.parent == null || Shown(t.parent);
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
