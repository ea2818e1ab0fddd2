// Stand-ins for Unity's static services: Time (a fixed 1/60 s frame scaled by timeScale), Input
// (keys, mouse and axes set by the host; nothing is pressed unless it says so), Application,
// Debug (standard error), Screen and Cursor.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.FrameTime * Engine.s_TimeScale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get { return Engine.FrameTime; } set { } }
        public static float time => Engine.s_Time;
        public static float fixedTime => Engine.s_Time;
        public static float unscaledTime => Engine.s_Unscaled;
        public static float realtimeSinceStartup => Engine.s_Unscaled;
        public static float timeSinceLevelLoad => Engine.s_Time;
        public static int frameCount => Engine.s_Frame;
        public static float timeScale { get { return Engine.s_TimeScale; } set { Engine.s_TimeScale = Math.Max(0f, value); } }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, KeypadEnter,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0, Mouse1, Mouse2,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> s_Held = new Dictionary<KeyCode, int>();
        static readonly HashSet<KeyCode> s_Now = new HashSet<KeyCode>(), s_Before = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        /// <summary>Host: hold a key for a number of frames (at least one).</summary>
        public static void HoldKey(KeyCode key, int frames) { s_Held[key] = Math.Max(1, frames); }
        /// <summary>Host: set a named axis (e.g. "Joy LT"); 0 removes it.</summary>
        public static void SetAxis(string axis, float value) { if (value == 0) s_Axes.Remove(axis); else s_Axes[axis] = value; }
        /// <summary>Host: the pointer position in screen pixels.</summary>
        public static Vector3 mousePosition { get; set; }
        public static void ReleaseAll() { s_Held.Clear(); s_Now.Clear(); s_Before.Clear(); s_Axes.Clear(); }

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
        public static bool anyKeyDown { get { foreach (KeyCode k in s_Now) if (!s_Before.Contains(k)) return true; return false; } }
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);

        /// <summary>Named axes as the host set them; "Horizontal"/"Vertical" also follow the arrow and WASD keys, as Unity's default input settings map them.</summary>
        public static float GetAxis(string axisName)
        {
            float v;
            if (s_Axes.TryGetValue(axisName, out v)) return v;
            if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
            if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1 : 0);
            return 0f;
        }
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static string[] GetJoystickNames() => new string[0];
    }

    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }
    public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, OSXPlayer }
    public enum LogType { Error, Assert, Warning, Log, Exception }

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
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static void Quit() { Engine.quitRequested = true; }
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
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message, LogType.Warning);
        public static void LogError(object message) => Write("Error: ", message, LogType.Error);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception e) => Write("Exception: ", e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, LogType.Exception, e.StackTrace);
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        static int s_W = 1920, s_H = 1080;
        public static int width => s_W;
        public static int height => s_H;
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
        public static void SetResolution(int w, int h, bool full) { s_W = w; s_H = h; fullScreen = full; }
        public static void SetResolution(int w, int h, FullScreenMode mode) => SetResolution(w, h, mode != FullScreenMode.Windowed);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
