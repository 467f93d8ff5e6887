// Starts the game as a player does: a fresh device, the game's server stand-in, the Intro scene's
// services, then the scenes that example/ builds, driven by the player's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Soomla.Store;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public static RecordServer Server;
    /// <summary>What the engine printed since Boot: OpenURL, the Android bridge, exceptions.</summary>
    public static List<string> Printed = new List<string>();

    /// <summary>A new device: empty PlayerPrefs, a new server, the Intro scene loaded.</summary>
    public static void Boot()
    {
        EngineHost.Reset();
        Printed.Clear();
        EngineHost.Print = s => { lock (Printed) Printed.Add(s); };
        EngineHost.PrefsPath = Path.Combine(Path.GetTempPath(), "runner-tests-" + Guid.NewGuid() + ".txt");
        SystemInfo.deviceUniqueIdentifier = "device-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        PublicDataControl.PDC = null;
        loadScene.Level = null;
        SoomlaStore.Paid = false;
        DeveloperInterface.Connected = DeveloperInterface.VideoAvailable = DeveloperInterface.WatchedToEnd = true;
        if (Server != null)
            Server.Stop();
        Server = new RecordServer();
        Server.Start(0);
        Scenes.Register();
        EngineHost.LoadScene("Intro");
        SaveInServer.Instance.SiteAddress = Server.SiteAddress;
    }

    /// <summary>Boots and opens the Main scene, as the Intro does once it has loaded; the menu is shown.</summary>
    public static void Menu()
    {
        Boot();
        Restart();
    }

    /// <summary>Loads Main again on the same device, as a second start of the game.</summary>
    public static void Restart()
    {
        EngineHost.LoadScene("Main");
        EngineHost.Step();
        Run("send MainCamera Execute showMenu");
        Settle();
    }

    /// <summary>Starts a run from the menu: the start button, then the intro's animation events; the help panel is closed.</summary>
    public static void StartRun()
    {
        Run("click btnStart");
        Run("send PrideStart Execute startMove");
        Run("send PrideStart Execute StartAction");
        Run("send Player Execute endMove");
        Run("send PrideStart Execute start");
        WaitFor(() => Find("HelpPanel").activeSelf, 300);
        Run("click btnHelpClose");
    }

    /// <summary>One player command, as the example reads it.</summary>
    public static string Run(string command)
    {
        return Player.Run(command);
    }

    /// <summary>Steps frames until the condition holds; the server answers on other threads, so real time passes too.</summary>
    public static bool WaitFor(Func<bool> condition, int frames = 600)
    {
        for (int i = 0; i < frames; i++)
        {
            if (condition())
                return true;
            EngineHost.Step();
            Thread.Sleep(2);
        }
        return condition();
    }

    /// <summary>Lets the server's answers arrive.</summary>
    public static void Settle()
    {
        WaitFor(() => false, 100);
    }

    /// <summary>The object of that name, active or not.</summary>
    public static GameObject Find(string name)
    {
        foreach (GameObject root in EngineHost.Roots())
        {
            Transform found = Find(root.transform, name);
            if (found != null)
                return found.gameObject;
        }
        return null;
    }

    static Transform Find(Transform t, string name)
    {
        if (t.name == name)
            return t;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform found = Find(t.GetChild(i), name);
            if (found != null)
                return found;
        }
        return null;
    }

    public static T Find<T>(string name) where T : Component
    {
        return Find(name).GetComponent<T>();
    }

    /// <summary>True when the named window is open.</summary>
    public static bool IsOpen(string window)
    {
        foreach (InnerWindows w in SceneAndWindowController.Instance.Windows)
            if (w.RootName == window)
                return w.Window.activeInHierarchy;
        return Find(window).activeInHierarchy;
    }

    /// <summary>Fails on anything the game threw while the frames ran.</summary>
    public static void NoErrors()
    {
        lock (Printed)
            Assert.DoesNotContain(Printed, p => p.StartsWith("Exception") || p.StartsWith("Error"));
    }
}
