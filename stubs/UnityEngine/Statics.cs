// Stand-ins for Unity's Time, Input (keys set by the host), KeyCode, Debug (to the console),
// Application, NetworkReachability, Screen, SleepTimeout, AssetBundle and SceneManagement.SceneManager.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Advanced by Host.Frame. Inside a FixedUpdate step, time and deltaTime are the fixed ones, as in Unity.</summary>
    public static class Time
    {
        internal static double s_time, s_unscaledTime, s_fixedTime;
        internal static float s_deltaTime, s_unscaledDeltaTime;
        internal static bool s_inFixedStep;

        public static float time => (float)(s_inFixedStep ? s_fixedTime : s_time);
        public static float deltaTime => s_inFixedStep ? fixedDeltaTime : s_deltaTime;
        public static float unscaledTime => (float)s_unscaledTime;
        public static float unscaledDeltaTime => s_unscaledDeltaTime;
        public static float fixedTime => (float)s_fixedTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            s_unscaledDeltaTime = dt;
            s_unscaledTime += dt;
            s_deltaTime = dt * timeScale;
            s_time += s_deltaTime;
        }

        internal static void Reset()
        {
            s_time = s_unscaledTime = s_fixedTime = 0;
            s_deltaTime = s_unscaledDeltaTime = 0;
            s_inFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
    }

    /// <summary>Keys are pressed by the host: SetKeyDown holds a key from the next frame (GetKeyDown true in
    /// that frame only), SetKeyUp releases it.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_nextDown = new HashSet<KeyCode>(), s_nextUp = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => s_held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_up.Contains(key);

        public static void SetKeyDown(KeyCode key) => s_nextDown.Add(key);
        public static void SetKeyUp(KeyCode key) => s_nextUp.Add(key);

        internal static void BeginFrame()
        {
            s_down.UnionWith(s_nextDown);
            s_held.UnionWith(s_nextDown);
            s_up.UnionWith(s_nextUp);
            s_held.ExceptWith(s_nextUp);
            s_nextDown.Clear();
            s_nextUp.Clear();
        }
        internal static void EndFrame() { s_down.Clear(); s_up.Clear(); }
        internal static void Reset() { s_held.Clear(); s_nextDown.Clear(); s_nextUp.Clear(); EndFrame(); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + (message ?? "Null"));
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static bool isEditor => false;
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    /// <summary>A type only: bundles are not loaded here.</summary>
    public class AssetBundle : Object { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Plain: records the scene asked for; no scene is loaded.</summary>
    public static class SceneManager
    {
        public static string lastLoadedScene { get; private set; }
        public static void LoadScene(string sceneName) { lastLoadedScene = sceneName; Debug.Log("LoadScene " + sceneName); }
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex.ToString());
    }
}
