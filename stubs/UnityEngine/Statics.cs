// Stand-ins for Unity's Time, Input (keys set by the host), KeyCode, Debug (to the console),
// Application (internet reachability set by the host), NetworkReachability, Screen, SleepTimeout, AssetBundle
// and the SceneManagement namespace.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Advanced by Host.Frame (no time scale). Inside a FixedUpdate step, time and deltaTime are the fixed ones, as in Unity.</summary>
    public static class Time
    {
        internal static double s_time, s_fixedTime;
        internal static float s_deltaTime, s_unscaledDeltaTime;
        internal static bool s_inFixedStep;

        public static float time => (float)(s_inFixedStep ? s_fixedTime : s_time);
        public static float deltaTime => s_inFixedStep ? fixedDeltaTime : s_deltaTime;
        public static float unscaledDeltaTime => s_unscaledDeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            s_unscaledDeltaTime = dt;
            s_deltaTime = dt;
            s_time += s_deltaTime;
        }

        internal static void Reset()
        {
            s_time = s_fixedTime = 0;
            s_deltaTime = s_unscaledDeltaTime = 0;
            s_inFixedStep = false;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum KeyCode { Space = 32 }

    /// <summary>Keys are pressed by the host: SetKeyDown makes GetKeyDown true during the next frame only.</summary>
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> s_downFrame = new Dictionary<KeyCode, int>();

        public static bool GetKeyDown(KeyCode key) => s_downFrame.TryGetValue(key, out int f) && f == Time.frameCount;
        public static void SetKeyDown(KeyCode key) => s_downFrame[key] = Time.frameCount + 1;
        internal static void Reset() => s_downFrame.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + (message ?? "Null"));
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static bool isEditor => false;
        /// <summary>NotReachable unless the host sets it; Host.Reset puts it back.</summary>
        public static NetworkReachability internetReachability { get; private set; }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Host: the network as the device has it, kept until set again.</summary>
        public static void SetInternetReachability(NetworkReachability reachability) { internetReachability = reachability; }

        internal static void HostReset() { internetReachability = NetworkReachability.NotReachable; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    /// <summary>A type only: bundles are not loaded here.</summary>
    public class AssetBundle : Object { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Placeholder: a file imports this namespace but loads no scene.</summary>
    internal static class SceneManagementPlaceholder { }
}
