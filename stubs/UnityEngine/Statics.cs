// Stand-ins for Unity's static services: Time (a fixed 1/60 s frame scaled by timeScale), Input
// (keys and mouse set by the host; nothing is pressed unless it says so), Application,
// Debug (standard error), Screen and Cursor.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.FrameTime * Engine.s_TimeScale;
        public static float unscaledTime => Engine.s_Unscaled;
        public static float timeScale { get { return Engine.s_TimeScale; } set { Engine.s_TimeScale = Math.Max(0f, value); } }
    }

    public enum KeyCode
    {
        Return, Escape, Space,
        A, C, D, S, W,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F4,
        LeftShift, LeftAlt,
        Mouse0,
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button5,
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> s_Held = new Dictionary<KeyCode, int>();
        static readonly HashSet<KeyCode> s_Now = new HashSet<KeyCode>(), s_Before = new HashSet<KeyCode>();

        /// <summary>Host: hold a key for a number of frames (at least one).</summary>
        public static void HoldKey(KeyCode key, int frames) { s_Held[key] = Math.Max(1, frames); }
        /// <summary>Host: the pointer position in screen pixels.</summary>
        public static Vector3 mousePosition { get; set; }
        public static void ReleaseAll() { s_Held.Clear(); s_Now.Clear(); s_Before.Clear(); }

        internal static void BeginFrame()
        {
            s_Before.Clear();
            foreach (KeyCode k in s_Now) s_Before.Add(k);
            s_Now.Clear();
            foreach (KeyCode k in s_Held.Keys) s_Now.Add(k);
        }

        internal static void EndFrame()
        {
            foreach (KeyCode k in new List<KeyCode>(s_Held.Keys))
                if (--s_Held[k] <= 0) s_Held.Remove(k);
        }

        public static bool GetKey(KeyCode key) => s_Now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Now.Contains(key) && !s_Before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !s_Now.Contains(key) && s_Before.Contains(key);
        public static bool anyKey => s_Now.Count > 0;
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);

        /// <summary>"Horizontal"/"Vertical" follow the arrow and WASD keys, as Unity's default input settings map them.</summary>
        public static float GetAxis(string axisName)
        {
            // Returns -1, 0 or 1 at once, as GetAxisRaw does; Unity's GetAxis moves toward that
            // value over several frames, following the axis's sensitivity and gravity.
            if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
            if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1 : 0);
            // Any other axis name gives 0 here, where Unity throws an ArgumentException for an
            // axis that is not set up.
            return 0f;
        }
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static string[] GetJoystickNames() => new string[0];
    }

    public enum SystemLanguage { Chinese, English, Japanese, Korean, ChineseSimplified, ChineseTraditional }
    public enum LogType { Error, Log, Exception }

    public static class Application
    {
        /// <summary>PERSISTENT_DATA_PATH, else the folder "saves" in the working directory; it always exists.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "saves");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// Always English here, whereas Unity reports the language of the operating system.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() { Engine.quitRequested = true; }
        /// <summary>
        /// The exit code is ignored here, whereas Unity's player returns it as the process exit
        /// code on desktop platforms.
        /// </summary>
        public static void Quit(int exitCode) => Quit();
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Log(string msg, string trace, LogType type) => logMessageReceived?.Invoke(msg, trace, type);
    }

    public static class Debug
    {
        static void Write(string prefix, object message, LogType type, string trace = "")
        {
            string s = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(prefix + s);
            Application.Log(s, trace, type);
        }
        public static void Log(object message) => Write("", message, LogType.Log);
        public static void LogError(object message) => Write("Error: ", message, LogType.Error);
        public static void LogException(Exception e) => Write("Exception: ", e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, LogType.Exception, e.StackTrace);
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        static int s_W = 1920, s_H = 1080;
        public static int width => s_W;
        public static int height => s_H;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// Fixed here, whatever SetResolution sets, whereas Unity reports the monitor's current
        /// mode.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool full) { s_W = w; s_H = h; fullScreen = full; }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
