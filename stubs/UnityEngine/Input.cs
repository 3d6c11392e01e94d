// Part of the stand-in for the Unity engine: input (set by the host before a frame), GUI events, time, cursor, application and log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static string inputString { get; set; } = "";
        public static Vector3 mousePosition { get; set; }
        public static bool anyKey => held.Count > 0;

        // Host side: which keys and mouse buttons are held, and axis values, for the next frames.
        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld) held.Add(key); else held.Remove(key);
        }
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void BeginFrame()
        {
            pressed = new HashSet<KeyCode>(held.Except(before));
            released = new HashSet<KeyCode>(before.Except(held));
            before = new HashSet<KeyCode>(held);
        }

        internal static void Reset()
        {
            held.Clear(); before.Clear(); pressed.Clear(); released.Clear(); axes.Clear();
            inputString = ""; mousePosition = Vector3.zero;
        }

        // The scripts name letter keys only ("t", "g").
        static KeyCode Named(string name) => Enum.Parse<KeyCode>(name.ToUpperInvariant());

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// <summary>
        /// Only letter names parse here, because the name is upper-cased before Enum.Parse; a name
        /// such as "space" throws, whereas Unity accepts it.
        /// </summary>
        public static bool GetKeyDown(string name) => GetKeyDown(Named(name));
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        /// <summary>
        /// An axis that was never set reads as 0 here, whereas Unity throws for an axis name that
        /// is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static string[] GetJoystickNames() => new string[0];
    }

    public class Event
    {
        public static Event current { get; internal set; }
        public bool isKey { get; internal set; }
        public bool isMouse { get; internal set; }
        public KeyCode keyCode { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public static class Application
    {
        static string dataPath;

        public static string persistentDataPath
        {
            // A folder under the system temp path, and the setter lets the host replace it,
            // whereas Unity's property is read-only.
            get => dataPath ??= Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-standin-data")).FullName;
            set => dataPath = value;
        }

        // A blank 1 x 1 PNG stands for the rendered frame.
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        public static void CaptureScreenshot(string filename)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(filename));
            Directory.CreateDirectory(folder);
            // The placeholder file is written at once, whereas Unity writes the rendered frame
            // after the frame ends.
            File.WriteAllBytes(filename, BlankPng);
            Engine.Screenshots.Add(filename);
        }

        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // With no host log handler the message is dropped, whereas Unity always writes to its
            // console.
            if (Engine.Log != null) Engine.Log(message == null ? "Null" : message.ToString());
        }
    }
}
