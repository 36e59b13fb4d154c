// Stand-in for the Unity engine: Time, Debug, Random, Application, Input, KeyCode, Screen, SystemInfo.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, ut;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static float time => (float)t;
        public static float unscaledTime => (float)ut;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[Log] " + message);
        /// <summary>
        /// The context object is dropped here, so no object is linked to the message as Unity does
        /// in its editor.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e)
        {
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("[Error] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
    }

    /// Unity's xorshift128 generator: a new seed each run, as at Unity's start-up; InitState (and Host.Reset) repeats a run.
    public static class Random
    {
        static uint s0, s1, s2, s3;
        static Random() => InitState(Environment.TickCount);
        public static void InitState(int seed)
        {
            s0 = (uint)seed; s1 = s0 * 1812433253u + 1; s2 = s1 * 1812433253u + 1; s3 = s2 * 1812433253u + 1;
        }
        static uint Next()
        {
            uint t = s0 ^ (s0 << 11); s0 = s1; s1 = s2; s2 = s3;
            return s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
        }
        public static float value => (Next() & 0x7FFFFF) / 8388607f;
        /// Integer range leaves out the maximum.
        public static int Range(int min, int max) => min == max ? min : min < max ? min + (int)(Next() % (uint)(max - min)) : max + 1 + (int)(Next() % (uint)(min - max));
        /// Float range takes in the maximum.
        public static float Range(float min, float max) => min + (max - min) * value;
    }

    public static class Application
    {
        public static string dataPath = "Assets";
        public static string persistentDataPath = Environment.GetEnvironmentVariable("SECURITY_DATA")
            ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share/Security");
        public static string version = "1.0";
        public static int targetFrameRate = -1;
        /// <summary>
        /// Only prints the address in this stub, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[URL] " + url);
        /// <summary>
        /// The process keeps running: this stub only marks the host as quit, prints, sends
        /// OnApplicationQuit and saves PlayerPrefs, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit()
        {
            if (Host.isQuit) return;
            Host.isQuit = true;
            Console.WriteLine("[Quit]");
            foreach (var g in Host.SceneObjects())
                foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m && m.awoken) Messages.Call(m, "OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only a few of Unity's key codes exist in this stub, each with the same value as in
        /// Unity.
        /// </summary>
        None = 0, Return = 13, Escape = 27, Space = 32, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly List<(KeyCode, bool)> queued = new List<(KeyCode, bool)>();
        public static Vector3 mousePosition;
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        internal static void BeginFrame()
        {
            foreach (var (k, d) in queued) if (d) { down.Add(k); held.Add(k); } else { up.Add(k); held.Remove(k); }
            queued.Clear();
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); queued.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed string here, unlike Unity, which gives an identifier of the actual device.
        /// </summary>
        public static string deviceUniqueIdentifier = "stand-in-device";
    }
}
