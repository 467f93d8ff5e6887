// Part of the plain stand-in for the Unity engine: Application, SceneManager, AsyncOperation and SystemInfo.
namespace UnityEngine
{
    /// <summary>A scene load in progress: progress 0 in the frame it starts, then 0.3, 0.6, 0.9 over the next three frames; loaded and done on the fourth.</summary>
    public class AsyncOperation
    {
        internal string sceneName;
        internal int startFrame;
        internal int step;
        internal float progressField;
        internal bool isDoneField;

        public float progress => progressField;
        public bool isDone => isDoneField;
    }

    public static class Application
    {
        public static bool isPlaying => true;

        /// <summary>Loads the scene now (see EngineHost.LoadScene).</summary>
        public static void LoadLevel(string name) => Engine.LoadScene(name);

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var a = new AsyncOperation { sceneName = name, startFrame = Engine.ThisFrame };
            Engine.loads.Add(a);
            return a;
        }

        /// <summary>Prints "OpenURL: url".</summary>
        public static void OpenURL(string url) => EngineHost.Print("OpenURL: " + url);
    }

    public static class SystemInfo
    {
        internal const string DefaultDeviceId = "device-1";

        /// <summary>Settable, so that two players can be tried; EngineHost.Reset puts back "device-1".</summary>
        public static string deviceUniqueIdentifier { get; set; } = DefaultDeviceId;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only the namespace is named (by the game's using directives).</summary>
    public static class SceneManager { }
}
