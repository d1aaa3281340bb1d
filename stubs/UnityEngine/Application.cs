// Stand-in for the Unity engine's Application, Debug and Input: what they say and are fed goes through EngineHost.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// This stub only logs the address as a line, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.Say("OpenURL: " + url);
        /// <summary>
        /// This stub only logs "Quit", which the player loop watches for, where Unity ends the
        /// running player.
        /// </summary>
        public static void Quit() => EngineHost.Say("Quit");
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Say(Convert.ToString(message, CultureInfo.InvariantCulture));
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => EngineHost.Say("Warning: " + message);
        public static void LogError(object message) => EngineHost.Say("Error: " + message);
        public static void LogException(Exception exception) => EngineHost.Say("Exception: " + exception);

        // Lines are drawn in the editor's scene view only; the player draws nothing.
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0) { }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> current = new HashSet<KeyCode>();

        internal static void Press(KeyCode key) => pressed.Add(key);

        internal static void BeginFrame()
        {
            current = new HashSet<KeyCode>(pressed);
            pressed.Clear();
        }

        internal static void EndFrame() => current.Clear();

        internal static void Reset()
        {
            pressed.Clear();
            current.Clear();
        }

        // A host key press is a tap: down, held and up within one frame.
        public static bool GetKeyDown(KeyCode key) => current.Contains(key);
        public static bool GetKeyUp(KeyCode key) => current.Contains(key);
        public static bool GetKey(KeyCode key) => current.Contains(key);
    }

    /// <summary>
    /// Holds only some of the key codes in Unity's enum.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }
}
