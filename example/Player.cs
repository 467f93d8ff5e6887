// The player's commands, one a line, as the host reads them: what a touch screen, the back key
// and the scenes' animation events would give the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Runs one command and returns what it has to say (empty when nothing):
    /// frames N, seconds S, tap, press, release, drag DX, key escape, click NAME, toggle NAME,
    /// send NAME METHOD [ARG], show.
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        switch (words[0])
        {
            case "frames":
            case "seconds":
                EngineHost.Step(FramesToWait(line));
                return "";
            case "tap":
                EngineHost.Tap();
                return "";
            case "press":
                EngineHost.Press();
                return "";
            case "release":
                EngineHost.Release();
                return "";
            case "drag":
                EngineHost.Drag(Number(words, 1));
                return "";
            case "key":
                if (words.Length < 2 || words[1] != "escape")
                    return "keys: escape";
                EngineHost.KeyDown(KeyCode.Escape);
                return "";
            case "click":
                return Click(Name(words, 1));
            case "toggle":
                return Flip(Name(words, 1));
            case "send":
                return Send(words);
            case "show":
                return Show();
            default:
                return "commands: frames N, seconds S, tap, press, release, drag DX, key escape, click NAME, toggle NAME, send NAME METHOD [ARG], show, quit";
        }
    }

    /// <summary>The frames a "frames N" or "seconds S" command lasts; -1 for other commands.</summary>
    public static int FramesToWait(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length < 2)
            return -1;
        if (words[0] == "frames")
            return (int)Number(words, 1);
        if (words[0] == "seconds")
            return (int)Math.Ceiling(Number(words, 1) / EngineHost.FrameTime - 1e-4);
        return -1;
    }

    /// <summary>A tap on the active, interactable button of that name.</summary>
    static string Click(string name)
    {
        Button found = null;
        foreach (GameObject go in Active(name))
        {
            Button button = go.GetComponent<Button>();
            if (button == null)
                continue;
            if (button.interactable)
            {
                button.onClick.Invoke();
                return "";
            }
            found = button;
        }
        return found != null ? name + " is not interactable" : "no active button " + name;
    }

    static string Flip(string name)
    {
        foreach (GameObject go in Active(name))
        {
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null && toggle.interactable)
            {
                toggle.isOn = !toggle.isOn;
                return name + (toggle.isOn ? " on" : " off");
            }
        }
        return "no active toggle " + name;
    }

    /// <summary>What an animation clip's event does: SendMessage to the object of that name.</summary>
    static string Send(string[] words)
    {
        if (words.Length < 3)
            return "send NAME METHOD [ARG]";
        GameObject go = GameObject.Find(words[1]);
        if (go == null)
            return "no active object " + words[1];
        if (words.Length > 3)
            go.SendMessage(words[2], words[3]);
        else
            go.SendMessage(words[2]);
        return "";
    }

    /// <summary>The open windows, the texts on screen and the GUI labels of the last frame.</summary>
    public static string Show()
    {
        var text = new StringBuilder();
        var open = new List<string>();
        if (SceneAndWindowController.Instance != null)
            foreach (InnerWindows w in SceneAndWindowController.Instance.Windows)
                if (w.Window != null && w.Window.activeInHierarchy)
                    open.Add(w.RootName);
        if (MSGBox.Instance != null && MSGBox.Instance.MSG != null && MSGBox.Instance.MSG.activeInHierarchy)
            open.Add("MSGBox");
        text.AppendLine("scene " + EngineHost.CurrentScene + ", windows: " + (open.Count > 0 ? string.Join(", ", open) : "none"));
        foreach (GameObject root in EngineHost.Roots())
            foreach (Text t in root.GetComponentsInChildren<Text>())
                if (t.enabled && t.text != "")
                    text.AppendLine("  " + t.name + ": " + t.text);
        foreach (string label in EngineHost.GuiLabels)
            text.AppendLine("  label: " + label);
        return text.ToString().TrimEnd();
    }

    /// <summary>The objects of that name that are active in the hierarchy.</summary>
    static List<GameObject> Active(string name)
    {
        var list = new List<GameObject>();
        foreach (GameObject root in EngineHost.Roots())
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
                if (t.name == name)
                    list.Add(t.gameObject);
        return list;
    }

    static string Name(string[] words, int index) => words.Length > index ? words[index] : "";

    static float Number(string[] words, int index)
    {
        float value;
        return words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
    }
}
