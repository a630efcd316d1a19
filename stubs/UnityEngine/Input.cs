// Stand-in for Unity's Input, Application, Screen and Debug (part of the plain engine stand-in,
// see README.md): axes and buttons, the platform and the screen size are set by Host.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Buttons Host presses join the down set at BeginFrame and leave at EndFrame, so GetButtonDown
    /// holds one frame; axes return Host's value, unsmoothed.
    /// </summary>
    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, Android, IPhonePlayer }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();

        internal static void Reset()
        {
            axes.Clear();
            pressed.Clear();
            down.Clear();
        }

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame() => down.Clear();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsEditor;
        public static string persistentDataPath { get; internal set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin");

        public static void Quit() { }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class Debug
    {
        /// <summary>
        /// Log discards messages, unlike Unity, which prints them.
        /// </summary>
        public static void Log(object message) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
