// Part of the plain stand-in for the Unity engine: Time and Input, as the host sets them for each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Frames are fixed steps of EngineHost.FrameTime seconds.</summary>
    public static class Time
    {
        /// <summary>The frame's time, scaled by timeScale.</summary>
        public static float deltaTime => EngineHost.FrameTime * Engine.timeScale;
        public static float unscaledDeltaTime => EngineHost.FrameTime;
        /// <summary>The physics step: one per frame, of the frame's scaled time.</summary>
        public static float fixedDeltaTime => EngineHost.FrameTime * Engine.timeScale;
        public static float timeScale
        {
            get => Engine.timeScale;
            set => Engine.timeScale = value < 0 ? 0 : value;
        }
        /// <summary>Scaled seconds since the start.</summary>
        public static float time => Engine.time;
        /// <summary>Scaled seconds since the last scene load.</summary>
        public static float timeSinceLevelLoad => Engine.timeSinceLevelLoad;
        public static int frameCount => Engine.frameCount;
    }

    public enum KeyCode { Escape = 27 }

    /// <summary>The mouse (button 0 is the touch) and the keys, as the host gives them for the frame.</summary>
    public static class Input
    {
        internal static bool held, down, up, pressNext, releaseNext;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        internal static Vector3 mouse;

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void BeginFrame()
        {
            down = up = false;
            keysDown.Clear();
            if (pressNext) { down = true; held = true; pressNext = false; }
            if (releaseNext) { up = true; held = false; releaseNext = false; }
            keysDown.UnionWith(keysNext);
            keysNext.Clear();
        }

        internal static void Reset()
        {
            held = down = up = pressNext = releaseNext = false;
            keysDown.Clear();
            keysNext.Clear();
            mouse = Vector3.zero;
        }
    }
}
