using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Opens the scene's named windows one on top of another, closes the active one, and reports the
/// device's back key through OnEscape. Loads scenes.
/// </summary>
public class SceneAndWindowController : MonoBehaviour
{
    public static SceneAndWindowController Instance;

    /// <summary>
    /// The scene's windows, each under its name.
    /// </summary>
    public InnerWindows[] Windows;
    /// <summary>
    /// While set, the back key does nothing.
    /// </summary>
    public bool Lock;
    /// <summary>
    /// True in the menu, false in play. A window opened in the menu is a Root window, which the
    /// back key closes; one opened in play is a Pause window, which the back key leaves to the
    /// OnEscape handler. Windows added by AddInnerWindow are Inner windows, closed by the back key
    /// in both.
    /// </summary>
    public bool ShowWindowInRoot = true;

    /// <summary>
    /// Raised by the back key with the active window: its type, its name and whether it is the
    /// only open window. With no window open, Type is TypeWindow.Scene and RootName is empty.
    /// </summary>
    public event Escape OnEscape;
    public delegate void Escape(TypeWindow Type, string RootName, bool Root);

    private Dictionary<string, GameObject> windows = new Dictionary<string, GameObject>();
    private List<string> innerWindows = new List<string>();
    /// <summary>
    /// Open windows, the active one last, with the type each was opened as.
    /// </summary>
    private List<string> opened = new List<string>();
    private Dictionary<string, TypeWindow> types = new Dictionary<string, TypeWindow>();

    void Awake()
    {
        Instance = this;
        foreach (InnerWindows item in Windows)
        {
            windows[item.RootName] = item.Window;
        }
    }

    /// <summary>
    /// Adds a window at run time, or replaces the one of that name.
    /// </summary>
    public void AddInnerWindow(string RootName, GameObject Window)
    {
        windows[RootName] = Window;
        if (!innerWindows.Contains(RootName))
            innerWindows.Add(RootName);
    }

    /// <summary>
    /// Opens the named window on top of the open ones and makes it the active window. A window
    /// already open moves to the top. An unknown name opens nothing.
    /// </summary>
    public void Show(string RootName)
    {
        if (!windows.ContainsKey(RootName))
        {
            Debug.Log("SceneAndWindowController: no window named " + RootName);
            return;
        }
        opened.Remove(RootName);
        opened.Add(RootName);
        if (innerWindows.Contains(RootName))
            types[RootName] = TypeWindow.Inner;
        else
            types[RootName] = ShowWindowInRoot ? TypeWindow.Root : TypeWindow.Pause;
        windows[RootName].SetActive(true);
    }

    /// <summary>
    /// Closes the active window; the one below becomes active again.
    /// </summary>
    public void Back()
    {
        close();
    }

    /// <summary>
    /// Closes the active window, as Back does.
    /// </summary>
    public void HideActiveWindow()
    {
        close();
    }

    /// <summary>
    /// Closes the active window without raising OnEscape. Back and HideActiveWindow do not raise
    /// it either: only the back key does, since mainEvents answers OnEscape by pausing or
    /// continuing, which must not follow a window that the game's own code closes.
    /// </summary>
    public void BackWithoutEvent()
    {
        close();
    }

    public void GotoScene(string Name)
    {
        Application.LoadLevel(Name);
    }

    void Update()
    {
        if (Lock || !Input.GetKeyDown(KeyCode.Escape))
            return;
        if (opened.Count == 0)
        {
            if (OnEscape != null)
                OnEscape(TypeWindow.Scene, string.Empty, true);
            return;
        }
        string name = opened[opened.Count - 1];
        TypeWindow type = types[name];
        if (OnEscape != null)
            OnEscape(type, name, opened.Count == 1);
        // Pause windows are left to the handler (it continues from Pause and goes home from
        // GameFinish); any other window the key closes, unless the handler has closed it.
        if (type != TypeWindow.Pause && opened.Count > 0 && opened[opened.Count - 1] == name)
            close();
    }

    private void close()
    {
        if (opened.Count == 0)
            return;
        string name = opened[opened.Count - 1];
        opened.RemoveAt(opened.Count - 1);
        windows[name].SetActive(false);
    }

    public void OnDestroy()
    {
        Instance = null;
    }
}
