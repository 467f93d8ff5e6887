// Part of the plain stand-in for the Unity engine: Debug, GUI.Label with GUIStyle, and the inspector attributes (no behaviour).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Log and LogError print through EngineHost.Print; rays drawn are dropped.</summary>
    public static class Debug
    {
        public static void Log(object message) => EngineHost.Print(message?.ToString() ?? "Null");
        public static void LogError(object message) => EngineHost.Print("Error: " + message);
        internal static void LogException(Exception exception) => EngineHost.Print("Exception: " + exception);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    /// <summary>Labels drawn in OnGUI are kept for the host (EngineHost.GuiLabels).</summary>
    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
